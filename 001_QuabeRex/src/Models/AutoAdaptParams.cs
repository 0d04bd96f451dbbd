/*
 * Keeps the auto-adapt settings as bindable properties, loads them from and saves them to a
 * DeviceConfig, and formats them into a CFSAXXX command string. Most values live in operatorLib,
 * while the image-process enable flag and method come from defaultLib. The light byte is not part
 * of DeviceConfig and reaches the object only through SetParams(byte). That overload must
 * therefore run before GetCommandString for tag 456 to carry a set value.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;

namespace QuabeRex.Models
{
    /// <summary>
    /// 自动适配参数
    /// 1. 适配方式
    /// 2. 成像方式
    /// 3. 码制
    /// 4. 图片处理
    /// 5. 条码个数
    /// </summary>
    public class AutoAdaptParams : ObservableObject
    {
        private byte libNo;
        private byte readType;
        private byte codeType;
        private byte codeNum;
        private byte lightMode;
        private byte imagePreprocessMode;
        private byte light;
        public byte LibNo
        {
            get => libNo;
            set
            {
                libNo = value;
                OnPropertyChanged("LibNo");
            }
        }
        public byte ReadType
        {
            get => readType;
            set
            {
                readType = value;
                OnPropertyChanged("ReadType");
            }
        }
        public byte CodeType
        {
            get => codeType;
            set
            {
                codeType = value;
                OnPropertyChanged("CodeType");
            }
        }
        public byte CodeNum
        {
            get => codeNum;
            set
            {
                codeNum = value;
                OnPropertyChanged("CodeNum");
            }
        }
        public byte LightMode
        {
            get => lightMode;
            set
            {
                lightMode = value;
                OnPropertyChanged("LightMode");
            }
        }
        public byte ImagePreprocessMode
        {
            get => imagePreprocessMode;
            set
            {
                imagePreprocessMode = value;
                OnPropertyChanged("ImagePreprocessMode");
            }
        }
        /// <summary>
        /// Unlike the properties above, these two are plain auto-properties and raise no change
        /// notification when SetParams assigns them.
        /// </summary>
        public byte ImageProcessParamEnable { get; set; }
        public string ImageProcessParam { get; set; }

        
        /// <summary>
        /// This is the only place the light field is set. It is kept apart from DeviceConfig and
        /// read only by GetCommandString.
        /// </summary>
        internal void SetParams(byte light)
        {
            this.light = light;
        }

        internal void SetParams(DeviceConfig deviceConfig)
        {
            // Assigning through the properties raises a notification for each loaded value except
            // the two image-process ones.
            LibNo = deviceConfig.operatorLib.AUTO_ADAPT_PARAM_lib_no;
            ReadType = deviceConfig.operatorLib.AUTO_ADAPT_PARAM_read_type;
            CodeType = deviceConfig.operatorLib.AUTO_ADAPT_PARAM_CodeType;
            CodeNum = deviceConfig.operatorLib.AUTO_ADAPT_PARAM_CodeNum;
            ImageProcessParamEnable = deviceConfig.defaultLib.ImageProcessParam_enable;
            ImageProcessParam = deviceConfig.defaultLib.ImageProcessParam_method_prior;
            LightMode = deviceConfig.operatorLib.AUTO_ADAPT_PARAM_use_light;
            ImagePreprocessMode = deviceConfig.operatorLib.AUTO_ADAPT_PARAM_ImagePreprocessMode;
        }

        /// <summary>
        /// Mirrors SetParams(DeviceConfig) by writing the same eight values back, with light left
        /// out.
        /// </summary>
        internal void GetParms(ref DeviceConfig res)
        {
            res.operatorLib.AUTO_ADAPT_PARAM_lib_no = LibNo;
            res.operatorLib.AUTO_ADAPT_PARAM_read_type = ReadType;
            res.operatorLib.AUTO_ADAPT_PARAM_CodeType = CodeType;
            res.operatorLib.AUTO_ADAPT_PARAM_CodeNum = CodeNum;
            res.defaultLib.ImageProcessParam_enable = ImageProcessParamEnable;
            res.defaultLib.ImageProcessParam_method_prior = ImageProcessParam;
            res.operatorLib.AUTO_ADAPT_PARAM_use_light = LightMode;
            res.operatorLib.AUTO_ADAPT_PARAM_ImagePreprocessMode = ImagePreprocessMode;
        }

        /// <summary>
        /// 生成命令【CFSAXXX|S|450|2|S|451|1|S|453|603986513|S|452|0|S|454|0|S|455|0|S|456|0|S|457|1】
        /// 适配器的 libNo
        /// 适配器的 读取类型
        /// 适配器的 图像处理模式
        /// 适配器的 码制
        /// 适配器的 适合的码制
        /// 适配器的 灯光参数
        /// 适配器的 灯光
        /// 适配器的 图片处理
        /// </summary>
        public string GetCommandString()
        {
            // Tags are not in property order: 453 takes ImageProcessParam and 452 takes CodeType.
            // With LibNo 2, ReadType 1 and ImageProcessParam "603986513", the string starts
            // "CFSAXXX|S|450|2|S|451|1|S|453|603986513|S|452|...". A null ImageProcessParam
            // formats as empty text, giving "|S|453||".
            var res=string.Format("CFSAXXX|S|450|{0}|S|451|{1}|S|453|{2}|S|452|{3}|S|454|{4}|S|455|{5}|S|456|{6}|S|457|{7}",
               LibNo, ReadType, ImageProcessParam, CodeType, CodeNum, lightMode, light,imagePreprocessMode);
            return res;
        }

        public string GetCommandStringPart()
        {
            // Uses the same prefix as GetCommandString but ends at tag 454, so light mode, light
            // and preprocessing mode are not sent.
            var res = string.Format("CFSAXXX|S|450|{0}|S|451|{1}|S|453|{2}|S|452|{3}|S|454|{4}", 
                LibNo, ReadType, ImageProcessParam, CodeType, CodeNum);
            return res;
        }

    }
}
