/*
 * Carries the PLC port between the PLC page and the device configuration: SetParams loads it from
 * the communication config, and GetParams writes it into deviceConfig.communityLib.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;

namespace QuabeRex.Models
{
    /// <summary>
    /// PLC 页面：PLC 连接端口（N|456）
    /// </summary>
    public class PLCParams : ObservableObject
    {
        private int pLCPort;
        public int PLCPort { get => pLCPort; set => SetProperty(ref pLCPort, value); }

        /// <summary>
        /// 从通讯配置设置
        /// </summary>
        public void SetParams(CommunityConfig communityConfig)
        {
            // Assigning through the property notifies bound controls of the loaded port.
            PLCPort = communityConfig.plc_port;
        }

        /// <summary>
        /// 将当前参数写入配置
        /// </summary>
        public void GetParams(ref DeviceConfig deviceConfig)
        {
            // The backing field is read directly, so the value last set through the property or by
            // SetParams is what reaches the config.
            deviceConfig.communityLib.plc_port = pLCPort;
        }
    }
}
