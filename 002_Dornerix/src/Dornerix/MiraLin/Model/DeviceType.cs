/*
 * Flags enum of device models with one bit for each model, so a set of models combines with |;
 * Unknow is 0, meaning no bit is set.
 */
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
        X4Pro = 1,
        X4Min = 1 << 1,
        X4 = 1 << 2,
        /// <summary>
        /// For example, X4 | X5 is 4 | 8 = 12, and HasFlag(X5) on that value is true.
        /// </summary>
        X5 = 1 << 3,
        X5Mini = 1 << 4,
        X4ProMax = 1<<5,
        X4Pro3DMini = 1 << 6,
        SmartCamera = 1 << 7,
        SmartCameraPro = 1 << 8,
        FixedScanner = 1 << 9,
        LongRange = 1 << 10,
        T2000 = 1 << 11,
        T_MicroStar = 1 << 12,
        SQ13 = 1 << 13,
        /// <summary>
        /// 灯光控件（ucLightControl）按其图片布置灯位的扫描器型号
        /// </summary>
        Scan2 = 1 << 14,
        Scan4 = 1 << 15,
        Scan8 = 1 << 16
    };
}
