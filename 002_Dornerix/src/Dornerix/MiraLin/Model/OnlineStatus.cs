namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// 设备在线状态
    /// </summary>
    public enum OnlineStatus
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknow = 0,
        /// <summary>
        /// Numbered from 1 so that 0 stays Unknow.
        /// </summary>
        离线 = 1,
        在线 = 2,
        故障 = 3,
    }

}
