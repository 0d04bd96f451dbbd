using System;

namespace MiraLin
{
    /// <summary>
    /// 灯光控制
    /// </summary>
    [Flags]
    public enum LightState : byte
    {
        /// <summary>
        /// 全部熄灭
        /// </summary>
        None = 0,
        /// <summary>
        /// 红灯右上灯状态
        /// </summary>
        RedRightTop = 0b_1000_0000,
        /// <summary>
        /// 红灯右下灯状态
        /// </summary>
        RedRightBottom = 0b_0100_0000,
        /// <summary>
        /// 红灯左上灯状态
        /// </summary>
        RedLeftTop = 0b_0010_0000,
        /// <summary>
        /// 红灯左下灯状态
        /// </summary>
        RedLeftBottom = 0b_0001_0000,
        /// <summary>
        /// 蓝灯右灯状态
        /// </summary>
        BlueRight = 0b_0000_1000,
        /// <summary>
        /// 蓝灯下辅助灯状态
        /// </summary>
        BlueBottom = 0b_0000_0100,
        /// <summary>
        /// 蓝灯上辅助灯状态
        /// </summary>
        BlueTop = 0b_0000_0010,
        /// <summary>
        /// 蓝灯左辅助灯状态
        /// </summary>
        BlueLeft = 0b_0000_0001,
    }
}
