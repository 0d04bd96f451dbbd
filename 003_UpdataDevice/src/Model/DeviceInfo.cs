/*
 * Holds one device found by the upgrade tool. Its properties raise no change notification, so list
 * views must be refreshed by hand.
 */
using UpdataDevice.Communication;

namespace UpdataDevice.Model
{
    /// <summary>
    /// 待升级的设备
    /// </summary>
    public class DeviceInfo
    {
        public DeviceInfo(string ip, CommucationType type)
        {
            IP = ip;
            CommucationType = type;
        }

        public string IP { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 新协议（8087）或旧协议（8088）
        /// </summary>
        public CommucationType CommucationType { get; set; }

        /// <summary>
        /// Stays 未升级 until an upgrade reports a status.
        /// </summary>
        public UpdataStatus Status { get; set; } = UpdataStatus.未升级;
    }
}
