/*
 * Holds the image page's focus, exposure and gain as bindable values. Loading and saving use
 * different sources: SetParams reads a CameraParams, while GetParams writes into
 * deviceConfig.defaultLib.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;
using MiraLin;

namespace QuabeRex.Models
{
    /// <summary>
    /// 图像页面：对焦距离、曝光、增益（D|517、D|515、D|516）
    /// </summary>
    public class ImageParams : ObservableObject
    {
        private int focalValue;
        /// <summary>
        /// SetProperty raises a change notification only when the value actually differs.
        /// </summary>
        public int FocalValue { get => focalValue; set => SetProperty(ref focalValue, value); }

        private int exposureValue;
        public int ExposureValue { get => exposureValue; set => SetProperty(ref exposureValue, value); }

        private int gainValue;
        public int GainValue { get => gainValue; set => SetProperty(ref gainValue, value); }

        /// <summary>
        /// 从相机参数设置
        /// </summary>
        public void SetParams(CameraParams cameraParams)
        {
            FocalValue = cameraParams.FocalDistance;
            ExposureValue = cameraParams.FixedExposure;
            GainValue = cameraParams.FixedGain;
        }

        /// <summary>
        /// 将当前参数写入配置
        /// </summary>
        public void GetParams(ref DeviceConfig deviceConfig)
        {
            // Unchecked cast: values outside 0 to 65535 wrap, e.g. 70000 becomes 4464.
            deviceConfig.defaultLib.IMAGE_PARAM_FocalDistance = (ushort)focalValue;
            deviceConfig.defaultLib.IMAGE_PARAM_EXPOSURE_PARAM_nFixedExposure = exposureValue;
            deviceConfig.defaultLib.IMAGE_PARAM_EXPOSURE_PARAM_nFixedGain = gainValue;
        }
    }
}
