namespace Dornerix.MiraLin.Communication
{
    /// <summary>
    /// The flag chooses between a scanner connection when true and the UDP socket when false.
    /// </summary>
    internal interface IComucation
    {
        /// <summary>
        /// 初始化连接
        /// </summary>
        /// <param name="flag">启动连接到扫码器的flag真;false:UDP通信用的socket</param>
        void InitConnect(bool flag);
        /// <summary>
        /// 接收扫码机数据
        /// </summary>
        void ReciveData();

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="sd"></param>
        /// <returns></returns>
        bool SendData(byte[] sd);
        /// <summary>
        /// 数据处理
        /// </summary>
        void PackageData();
        /// <summary>
        /// 解包
        /// </summary>
        void UnPackage();
        /// <summary>
        /// 检查包返回是否成功
        /// </summary>
        void CheckData();
        /// <summary>
        /// 重新链接
        /// </summary>
        void Reconnect();
        /// <summary>
        /// 断开连接
        /// </summary>
        /// <returns></returns>
        bool DisConnect();
    }
}
