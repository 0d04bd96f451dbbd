/*
 * Holds a device's light switches as one flag set and lets a bound command toggle lights. Each
 * toggle updates LightState, which notifies the bindings, and then raises NotifyLightState with
 * the whole state as a byte. DevType is stored alongside for the view to use.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Dornerix.MiraLin.Model;
using MiraLin;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// 灯光控件的视图模型：LightState 为各灯的开关位；OnNotifyLightState 把状态以字节发给订阅者
    /// （主窗口借此实时设置设备灯光）
    /// </summary>
    public class ucLightControlViewModel : ObservableObject
    {
        public ucLightControlViewModel()
        {
        }

        /// <summary>
        /// 以字节形式的灯光状态初始化
        /// </summary>
        public ucLightControlViewModel(byte light)
        {
            // The byte is cast straight to LightState without range checks, so bits that no enum
            // member names are kept.
            lightState = (LightState)light;
        }

        private DeviceType devType;
        /// <summary>
        /// 设备类型，决定灯光布局
        /// </summary>
        public DeviceType DevType { get => devType; set => SetProperty(ref devType, value); }

        private LightState lightState = LightState.None;
        /// <summary>
        /// 各灯的开关位（值改变时才通知）
        /// </summary>
        public LightState LightState { get => lightState; set => SetProperty(ref lightState, value); }

        /// <summary>
        /// 灯光状态通知（参数为 LightState 的字节值）
        /// </summary>
        public event Action<byte> NotifyLightState;

        public void OnNotifyLightState(LightState state)
        {
            NotifyLightState?.Invoke((byte)state);
        }

        private RelayCommand<object> cMDSwitchLight;
        /// <summary>
        /// 切换参数所给的灯（LightState 值或其名称），并通知新的状态
        /// </summary>
        public RelayCommand<object> CMDSwitchLight => cMDSwitchLight ?? (cMDSwitchLight = new RelayCommand<object>(obj =>
        {
            // A LightState argument is used as it is; any other argument is parsed from its text,
            // so a XAML string naming a member works, and an unknown name makes Enum.Parse throw.
            LightState light = obj is LightState state ? state : (LightState)Enum.Parse(typeof(LightState), obj.ToString());
            // XOR flips only the given bits. For example, a state of 0b01 toggled with 0b11
            // becomes 0b10.
            LightState ^= light;
            OnNotifyLightState(LightState);
        }, obj => obj != null));
    }
}
