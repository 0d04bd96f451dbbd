using System;

namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// 设备类型
    /// </summary>
    [Flags]
    public enum DeviceType
    {
        /// <summary>
        /// 为知
        /// </summary>
        Unknow = 0,
        /// <summary>
        /// Each type is one bit, so a set of types can be combined in one value.
        /// </summary>
        X4Pro = 1,
        X4Min = 1 << 1,
        X4 = 1 << 2,
        X5 = 1 << 3,
        X5Mini = 1 << 4,
        X4ProMax = 1<<5
    };
}
