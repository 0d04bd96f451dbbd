using Dornerix.MiraLin.Model;

namespace QuabeRex.Models
{
    /// <summary>
    /// 参数页面与设备配置之间的双向复制
    /// </summary>
    interface IUIInteract
    {
        /// <summary>
        /// 将当前参数写入配置
        /// </summary>
        void GetParams(ref DeviceConfig deviceConfig);

        /// <summary>
        /// 从配置设置参数
        /// </summary>
        void SetParams(DeviceConfig deviceConfig);
    }
}
