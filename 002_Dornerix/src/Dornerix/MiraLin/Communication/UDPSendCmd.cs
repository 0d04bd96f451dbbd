namespace Dornerix.MiraLin.Communication
{
    public enum UDPSendCmd
    {
        /// <summary>
        /// 启动设备搜索
        /// </summary>
        SRDVICE = 0x2401,


        /// <summary>
        /// Asks devices for their production-line network assignments, which come back as JSON.
        /// </summary>
        BSNDLIS=0x2402,
        /// <summary>
        /// 修改设备IP地址
        /// </summary>
        CFCEIPX=0x2403,

        /// <summary>
        /// NTP服务器响应回送
        /// </summary>
        SNTPXXX = 0X2404,
        /// <summary>
        /// 自定义命令，当使用的时候，命令数据内容需要指定有效的
        /// </summary>
         user_defined=0x2405

    }
}
