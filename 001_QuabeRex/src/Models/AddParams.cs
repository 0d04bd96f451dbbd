/*
 * Holds the user-editable handshake and heartbeat settings as bindable properties and copies them
 * to and from a DeviceConfig's operatorLib. SetParams loads a config into the properties and
 * raises a change notification for each one. GetParams writes the values back and turns empty
 * strings into "\0". HeartHexString is a second view of HeartString, so the two notify together
 * whenever the heartbeat text changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;

namespace QuabeRex.Models
{
    class AddParams : ObservableObject, IUIInteract
    {
        private string customSYN;
        private string customACK;
        private byte heartEnable;
        private int heartTime;
        private string heartString;
        public string CustomSYN
        {
            get => customSYN;
            set
            {
                customSYN = value;
                OnPropertyChanged("CustomSYN");
            }
        }
        public string CustomACK
        {
            get => customACK;
            set
            {
                customACK = value;
                OnPropertyChanged("CustomACK");
            }
        }
        public byte HeartEnable
        {
            get => heartEnable;
            set
            {
                heartEnable = value;
                OnPropertyChanged("HeartEnable");
            }
        }
        public int HeartTime
        {
            get => heartTime;
            set
            {
                heartTime = value;
                OnPropertyChanged("HeartTime");
            }
        }
        public string HeartString
        {
            get => heartString;
            set
            {
                heartString = value;
                OnPropertyChanged("HeartString");
                // HeartHexString has no field of its own and is computed from heartString, so it
                // must be announced here or bound views would keep the old hex text.
                OnPropertyChanged("HeartHexString");
            }
        }
        /// <summary>
        /// HeartString 的十六进制形式
        /// </summary>
        public string HeartHexString
        {
            get => HexText.ToHex(heartString);
            // Setting the hex form decodes it and goes through HeartString, so both properties
            // raise their notifications.
            set => HeartString = HexText.FromHex(value);
        }
        /// <summary>
        /// 将当前参数写入配置，设置对应的发送参数
        /// </summary>
        public void GetParams(ref DeviceConfig deviceConfig)
        {
            // Null or empty text is written as a one-character "\0" string rather than passed
            // through empty.
            deviceConfig.operatorLib.INPUT_PARAM_customSYN =string.IsNullOrEmpty(customSYN)?"\0": customSYN;
            deviceConfig.operatorLib.INPUT_PARAM_customACK =string.IsNullOrEmpty(customACK)?"\0":customACK;

            deviceConfig.operatorLib.INPUT_PARAM_heartEnable = heartEnable;
            deviceConfig.operatorLib.INPUT_PARAM_heartTime = heartTime;

            deviceConfig.operatorLib.INPUT_PARAM_heartString = string.IsNullOrEmpty(heartString)?"\0": heartString;
        }
        /// <summary>
        /// 通过配置文件设置生成参数
        /// </summary>
        public void SetParams(DeviceConfig deviceConfig)
        {

            // Values are copied as stored, so a field that GetParams saved as "\0" comes back as
            // that one-character string, not as empty.
            CustomSYN= deviceConfig.operatorLib.INPUT_PARAM_customSYN;
            CustomACK=deviceConfig.operatorLib.INPUT_PARAM_customACK;
            HeartEnable=deviceConfig.operatorLib.INPUT_PARAM_heartEnable;
            HeartTime=deviceConfig.operatorLib.INPUT_PARAM_heartTime;
            HeartString=deviceConfig.operatorLib.INPUT_PARAM_heartString;
        }
    }
}
