/*
 * Carries the TOF trigger switch and distance bounds between the page and
 * deviceConfig.operatorLib. SetParams and GetParams use the same three fields, so a load followed
 * by a save leaves them unchanged.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;

namespace QuabeRex.Models
{
    /// <summary>
    /// TOF 触发页面：开关与触发的最小、最大距离
    /// </summary>
    public class TOFTrigerParams : ObservableObject
    {
        private byte tOFTrigerEnable;
        /// <summary>
        /// Kept as the byte the config stores, rather than as a bool.
        /// </summary>
        public byte TOFTrigerEnable { get => tOFTrigerEnable; set => SetProperty(ref tOFTrigerEnable, value); }

        private int tOFTrigerMinLength;
        public int TOFTrigerMinLength { get => tOFTrigerMinLength; set => SetProperty(ref tOFTrigerMinLength, value); }

        private int tOFTrigerMaxLength;
        public int TOFTrigerMaxLength { get => tOFTrigerMaxLength; set => SetProperty(ref tOFTrigerMaxLength, value); }

        /// <summary>
        /// 从配置设置
        /// </summary>
        public void SetParams(DeviceConfig deviceConfig)
        {
            // Assigning through the properties notifies bound controls of each value.
            TOFTrigerEnable = deviceConfig.operatorLib.TOFTrigerEnable;
            TOFTrigerMinLength = deviceConfig.operatorLib.TOFTrigerMinLength;
            TOFTrigerMaxLength = deviceConfig.operatorLib.TOFTrigerMaxLength;
        }

        /// <summary>
        /// 将当前参数写入配置
        /// </summary>
        public void GetParams(ref DeviceConfig deviceConfig)
        {
            // Written from the backing fields, so any values set through the properties since the
            // last load are what reach the config.
            deviceConfig.operatorLib.TOFTrigerEnable = tOFTrigerEnable;
            deviceConfig.operatorLib.TOFTrigerMinLength = tOFTrigerMinLength;
            deviceConfig.operatorLib.TOFTrigerMaxLength = tOFTrigerMaxLength;
        }
    }
}
