/*
 * Holds bindable general device options: audio, fill light, aimer, buzzer, OK/fail counts and a
 * USB hub delay. SetParams reads most of them from an OperatorConfig, but the hub delay comes from
 * a CommunityConfig. GetParams writes each value back to the same place in the caller's
 * DeviceConfig. The buzzer values live in a nested BuzzerSetting object, which raises its own
 * change events. Bindings to those values therefore have to go through the BuzzerSetting path.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;
using System;

namespace QuabeRex.Models
{
    public class GeneralControlParams : ObservableObject
    {
        private byte audioEnable;
        private byte inerFillLightEnable;
        private byte extFillLightEnable;
        private byte aimerEnable;
        private byte audioSwitch;
        private byte okNum;
        private byte failNum;
        /// <summary>
        /// Created with the instance, so SetParams can write into it without a null check.
        /// </summary>
        private BuzzerSetting buzzerSetting = new BuzzerSetting();

        /// <summary>
        /// Replacing the whole object raises no event. Views bound to the old instance keep showing
        /// its values.
        /// </summary>
        public BuzzerSetting BuzzerSetting { get => buzzerSetting; set => buzzerSetting = value; }
        public byte AudioEnable
        {
            get
            {
                return audioEnable;
            }
            set
            {
                audioEnable = value;
                OnPropertyChanged("AudioEnable");
            }
        }

        public byte InerFillLightEnable
        {
            get
            {
                return inerFillLightEnable;
            }
            set
            {
                inerFillLightEnable = value;
                OnPropertyChanged("InerFillLightEnable");
            }
        }
        public byte ExtFillLightEnable
        {
            get
            {
                return extFillLightEnable;
            }
            set
            {
                extFillLightEnable = value;
                OnPropertyChanged("ExtFillLightEnable");
            }
        }

        public byte AimerEnable
        {
            get
            {
                return aimerEnable;
            }
            set
            {
                aimerEnable = value;
                OnPropertyChanged("AimerEnable");
            }
        }

        /// <summary>
        /// Loaded from and saved to GENERAL_PARAM_audioPowerEnable, not to any field named after
        /// this property.
        /// </summary>
        public byte AudioSwitch
        {
            get
            {
                return audioSwitch;
            }
            set
            {
                audioSwitch = value;
                OnPropertyChanged("AudioSwitch");
            }
        }

        public byte OkNum
        {
            get
            {
                return okNum;
            }
            set
            {
                okNum = value;
                OnPropertyChanged("OkNum");
            }
        }

        public byte FailNum
        {
            get
            {
                return failNum;
            }
            set
            {
                failNum = value;
                OnPropertyChanged("FailNum");
            }
        }
        /// <summary>
        /// This field is public. Writing it directly skips the USBHubDelay event, so bound views
        /// only see changes made through the property.
        /// </summary>
        public UInt16 _USBHubDelay;
        public UInt16 USBHubDelay
        {
            set
            {
                _USBHubDelay = value;
                OnPropertyChanged("USBHubDelay");
            }
            get
            {

                return this._USBHubDelay;
            }
        }
        /// <summary>
        /// The copies go through the setters, so each loaded value raises its event. The buzzer
        /// values are set on the existing nested object and do not replace it.
        /// </summary>
        internal void SetParams(OperatorConfig operatorLib, CommunityConfig communityConfig)
        {
            AudioEnable = operatorLib.GENERAL_PARAM_audioEnable;
            InerFillLightEnable = operatorLib.GENERAL_PARAM_inerFillLightEnable;
            ExtFillLightEnable = operatorLib.GENERAL_PARAM_extFillLightEnable;
            AimerEnable = operatorLib.GENERAL_PARAM_aimerEnable;
            this.BuzzerSetting.Freq = operatorLib.GENERAL_PARAM_BUZZER_SETTING_freq;
            this.BuzzerSetting.Power = operatorLib.GENERAL_PARAM_BUZZER_SETTING_power;
            this.BuzzerSetting.TimeLen = operatorLib.GENERAL_PARAM_BUZZER_SETTING_time_len;
            AudioSwitch = operatorLib.GENERAL_PARAM_audioPowerEnable;
            OkNum = operatorLib.GENERAL_PARAM_ok_num;
            FailNum = operatorLib.GENERAL_PARAM_fail_num;
            // The only value taken from the community config; all others come from the operator
            // config.
            USBHubDelay = communityConfig.DEVICE_CONNECT_USB_COM_USBHubDelay;
        }
        /// <summary>
        /// Mirrors SetParams. The USB hub delay goes to res.communityLib, and everything else goes
        /// to res.operatorLib.
        /// </summary>
        internal void GetParams(ref DeviceConfig res)
        {
            res.operatorLib.GENERAL_PARAM_audioEnable = AudioEnable;
            res.operatorLib.GENERAL_PARAM_inerFillLightEnable = InerFillLightEnable;
            res.operatorLib.GENERAL_PARAM_extFillLightEnable = ExtFillLightEnable;
            res.operatorLib.GENERAL_PARAM_aimerEnable = AimerEnable;
            res.operatorLib.GENERAL_PARAM_BUZZER_SETTING_freq = this.BuzzerSetting.Freq;
            res.operatorLib.GENERAL_PARAM_BUZZER_SETTING_power = this.BuzzerSetting.Power;
            res.operatorLib.GENERAL_PARAM_BUZZER_SETTING_time_len = this.BuzzerSetting.TimeLen;
            res.operatorLib.GENERAL_PARAM_audioPowerEnable = AudioSwitch;
            res.operatorLib.GENERAL_PARAM_ok_num = OkNum;
            res.operatorLib.GENERAL_PARAM_fail_num = FailNum;
            res.communityLib.DEVICE_CONNECT_USB_COM_USBHubDelay = USBHubDelay;
        }
    }

    /// <summary>
    /// Holds buzzer power, frequency and duration as raw bytes. Each setter stores the value
    /// without a range check and raises its own name.
    /// </summary>
    public class BuzzerSetting : ObservableObject
    {
        private byte power;
        private byte freq;
        private byte timeLen;
        public byte Power
        {
            get => power;
            set
            {
                power = value;
                OnPropertyChanged("Power");
            }
        }

        public byte Freq
        {
            get => freq;
            set
            {
                freq = value;
                OnPropertyChanged("Freq");
            }
        }

        public byte TimeLen
        {
            get => timeLen;
            set
            {
                timeLen = value;
                OnPropertyChanged("TimeLen");
            }
        }
    }
}
