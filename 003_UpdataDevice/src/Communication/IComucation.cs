using UpdataDevice.Model;

namespace UpdataDevice.Communication
{
    /// <summary>
    /// SendData reports only whether the send went through; replies arrive on the receive path
    /// instead.
    /// </summary>
    interface IComucation
    {
        /// <summary>
        /// 初始化链接
        /// </summary>
        /// <returns></returns>
        void InitConnect(bool flag);

        /// <summary>
        /// 接收数据
        /// </summary>
        void ReciveData();

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="sd"></param>
        /// <returns></returns>
        bool SendData(byte[] sd);

        /// <summary>
        /// 打包数据
        /// </summary>
        /// <returns></returns>
        void PackageData();

        /// <summary>
        /// 解包数据
        /// </summary>
        /// <returns></returns>
        void UnPackage();

        /// <summary>
        /// 校验数据
        /// </summary>
        /// <returns></returns>
        void CheckData();

        /// <summary>
        /// 重新链接
        /// </summary>
        /// <returns></returns>
        void Reconnect();

        /// <summary>
        /// 断开链接
        /// </summary>
        /// <returns></returns>
        bool DisConnect();
    }
}
