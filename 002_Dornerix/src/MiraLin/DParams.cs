/*
 * Defines the device parameter sets, tagging each property with a numeric JsonProperty code.
 * DeviceParams is filled by reflection from a DefaultLibConfig: each coded property takes the
 * value of the DefaultLibConfig property that has the same code, and a KeyValue row of code, name
 * and value is recorded. A combined barcode-type row is placed first. CameraParams,
 * CodeTypeSwitch, ROIParams and DistanceFocalParams are smaller BaseConfig subsets. They are built
 * from a full configuration, from a BarCodeType flag set or from defaults, and several of them
 * share codes such as 505 to 509 and 517.
 */
using Newtonsoft.Json;
using Dornerix.MiraLin.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MiraLin
{
    /// <summary>
    /// 设备参数
    /// </summary>
    public class DeviceParams
    {
        /// <summary>
        /// 设备条码类型
        /// </summary>
        public BarCodeType CodeType { get; set; }
        /// <summary>
        /// 按键超时,08无按键超时
        /// </summary>
        [JsonProperty(PropertyName = "500")]
        public ushort DecodeOverTime { get; set; }

        /// <summary>
        ///  矫正模式
        /// </summary>
        [JsonProperty(PropertyName = "501")]
        public byte FiltersMode { get; set; }
        /// <summary>
        ///  矫正参数
        /// </summary>
        [JsonProperty(PropertyName = "502")]
        public byte FiltersParam { get; set; }
        /// <summary>
        ///  解码中心点横坐标
        /// </summary>
        [JsonProperty(PropertyName = "503")]
        public ushort ImgCenterX { get; set; }
        /// <summary>
        ///  解码中心点纵坐标
        /// </summary>
        [JsonProperty(PropertyName = "504")]
        public ushort ImgCenterY { get; set; }
        /// <summary>
        ///  ROI区域类型
        /// </summary>
        [JsonProperty(PropertyName = "505")]
        public byte WindowMode { get; set; }
        /// <summary>
        /// ROI上边距
        /// </summary>
        [JsonProperty(PropertyName = "506")]
        public byte WindowTop { get; set; }
        /// <summary>
        ///  ROI下边距
        /// </summary>
        [JsonProperty(PropertyName = "507")]
        public byte WindowBottom { get; set; }
        /// <summary>
        ///  ROI左边距
        /// </summary>
        [JsonProperty(PropertyName = "508")]
        public byte WindowLeft { get; set; }
        /// <summary>
        ///  ROI右边距
        /// </summary>
        [JsonProperty(PropertyName = "509")]
        public byte WindowRight { get; set; }
        /// <summary>
        ///  ROI高度，与ROI上下边距之和相同
        /// </summary>
        [JsonProperty(PropertyName = "510")]
        public ushort ImgHeight { get; set; }
        /// <summary>
        ///  ROI宽度，与ROI左右边距之和相同
        /// </summary>
        [JsonProperty(PropertyName = "511")]
        public ushort ImgWidth { get; set; }
        /// <summary>
        ///  反光条码模式
        /// </summary>
        [JsonProperty(PropertyName = "512")]
        public byte CodebarReverse { get; set; }
        /// <summary>
        ///  寻边模式
        /// </summary>
        [JsonProperty(PropertyName = "513")]
        public byte FinderModel { get; set; }
        /// <summary>
        ///  寻边方向
        /// </summary>
        [JsonProperty(PropertyName = "514")]
        public byte FinderDirection { get; set; }
        /// <summary>
        ///  柔光灯模式
        /// </summary>
        [JsonProperty(PropertyName = "518")]
        public byte LightCtl { get; set; }
        /// <summary>
        ///  蓝色补光灯亮度
        /// </summary>
        [JsonProperty(PropertyName = "519")]
        public byte IllumLevel { get; set; }

        /// <summary>
        /// Filled by the constructor: the combined barcode-type row at index 0, then one row per
        /// coded property in GetProperties order, which .NET does not guarantee to match
        /// declaration order.
        /// </summary>
        public List<KeyValue> keyValueList = new List<KeyValue>();

        /// <summary>
        /// dParams must not be null, because its properties are read by reflection and its enable
        /// fields are read directly.
        /// </summary>
        public DeviceParams(DefaultLibConfig dParams)
        {
            #region keyValueList
            // Collects the public instance properties whose JsonProperty has a non-empty code.
            // CodeType has no such attribute, so it is handled separately below.
            PropertyInfo[] pinfos = typeof(DeviceParams).GetProperties();
            var pList = pinfos.ToList<PropertyInfo>().FindAll(x => x.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() != null && !string.IsNullOrEmpty((x.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute).PropertyName));

            // Every DefaultLibConfig property that carries a JsonProperty attribute; this is the
            // lookup table for matching by code.
            var pInfos = typeof(DefaultLibConfig).GetProperties().ToList().FindAll(x => x.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() != null && x.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() is JsonPropertyAttribute);
            keyValueList.Clear();
            foreach (var item in pList)
            {
                // Matches on equal PropertyName codes and takes the first match. If
                // DefaultLibConfig has no property with the code, pinfo is null and the next line
                // throws NullReferenceException, so every code on DeviceParams must exist there.
                var pinfo = pInfos.Find(x => (x.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute).PropertyName == (item.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute).PropertyName);
                // The value is assigned through reflection, so its runtime type must be one that
                // SetValue accepts for the target property; otherwise SetValue throws
                // ArgumentException.
                item.SetValue(this, pinfo.GetValue(dParams));
                // The row stores the code as Key, the property name as Description and the value
                // widened by Convert.ToInt32. For example, code "503" with ImgCenterX 640 gives
                // ("503", "ImgCenterX", 640).
                this.keyValueList.Add(new KeyValue((item.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute).PropertyName, item.Name, Convert.ToInt32(pinfo.GetValue(dParams))));
            }
            #endregion

            #region 单独处理解码属性参数
            // CodeType is rebuilt from the separate enable fields of DefaultLibConfig, starting
            // from None and OR-ing in one flag for each enabled type.
            this.CodeType = BarCodeType.None;

            // Most enables must equal exactly 1; any other value, including 2, leaves the flag
            // clear.
            if (dParams.CODE_INFO_CODE39_enable == 1)
            {
                this.CodeType = this.CodeType | BarCodeType.Code39;
            }
            if (dParams.CODE_INFO_CODE128_enable == 1)
            {
                this.CodeType = this.CodeType | BarCodeType.Code128;
            }
            // DataMatrix looks only at bit 0, so a value of 3 also enables it.
            if ((dParams.CODE_INFO_DM_enable & 1) == 1)
            {
                this.CodeType = this.CodeType | BarCodeType.DM;
            }
            // QR_enable is read as a bit field: bit 0 sets QR and bit 2 sets MicroQR. So 5 gives
            // both, and 4 gives MicroQR alone.
            if ((dParams.CODE_INFO_QR_enable & 0x01) == 1)
            {
                this.CodeType = this.CodeType | BarCodeType.QR;
            }
            if ((dParams.CODE_INFO_QR_enable & 0x04) == 0x04)
            {
                this.CodeType = this.CodeType | BarCodeType.MicroQR;
            }
            if (dParams.CODE_INFO_EAN_EAN8Enable == 0x01)
            {
                this.CodeType = this.CodeType | BarCodeType.EAN8;
            }
            if (dParams.CODE_INFO_EAN_EAN13Enable == 1)
            {
                this.CodeType = this.CodeType | BarCodeType.EAN13;
            }
            if (dParams.CODE_INFO_UPC_UPCAEnable == 1)
            {
                this.CodeType = this.CodeType | BarCodeType.UPC;
            }

            if (dParams.CODE_INFO_CODE2OF5_I25Enable == 1)
            {
                this.CodeType = this.CodeType | BarCodeType.CODE2OF5;
            }
            if (dParams.CODE_INFO_PDF_enable == 1)
            {
                this.CodeType = this.CodeType | BarCodeType.PDF;
            }
            if (dParams.CODE_INFO_CODE93_enable == 1)
            {
                this.CodeType = this.CodeType | BarCodeType.Code93;
            }
            if (dParams.CODE_INFO_codeBar_enable == 1)
            {
                this.CodeType = this.CodeType | BarCodeType.CodeBar;
            }
            // Inserted at index 0 after the loop, so the combined code-type value comes before the
            // per-property rows. Its Key and Description are fixed labels rather than a numeric
            // code and a property name.
            this.keyValueList.Insert(0, new KeyValue("复合参数", "码制", (int)this.CodeType));
            #endregion
        }
    }

    /// <summary>
    /// Holds exposure, gain and focus distance under codes 515 to 517. The parameterless
    /// constructor leaves all three at zero.
    /// </summary>
    public class CameraParams : BaseConfig<CameraParams>
    {

        /// <summary>
        ///  曝光度
        /// </summary>
        [JsonProperty(PropertyName = "515")]
        public int FixedExposure { get; set; }
        /// <summary>
        ///  曝光增益
        /// </summary>
        [JsonProperty(PropertyName = "516")]
        public int FixedGain { get; set; }
        /// <summary>
        ///  对焦距离
        /// </summary>
        [JsonProperty(PropertyName = "517")]
        public ushort FocalDistance { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public CameraParams() : base("D") { 
        }

        /// <summary>
        /// Copies the three values from fullparms.defaultLib; a null fullparms throws.
        /// </summary>
        public CameraParams(DeviceConfig fullparms) : base("D")
        {
            FixedExposure = fullparms.defaultLib.IMAGE_PARAM_EXPOSURE_PARAM_nFixedExposure;
            FixedGain = fullparms.defaultLib.IMAGE_PARAM_EXPOSURE_PARAM_nFixedGain;
            FocalDistance = fullparms.defaultLib.IMAGE_PARAM_FocalDistance;
        }

    }

    /// <summary>
    /// Holds one 0/1 enable byte per barcode type, keyed by that type's code.
    /// </summary>
    public class CodeTypeSwitch : BaseConfig<CodeTypeSwitch>
    {

        /// <summary>
        /// 条码类型Code39 
        /// </summary>
        [JsonProperty(PropertyName = "000")]
        public byte CODE39_enable { get; set; }
        /// <summary>
        /// 条码类型Code128 
        /// </summary>
        [JsonProperty(PropertyName = "040")]
        public byte CODE128_enable { get; set; } // 40 DEC

        /// <summary>
        ///  条码类型datamatrix
        /// </summary>
        [JsonProperty(PropertyName = "090")]
        public byte DM_enable { get; set; } // 90 DEC

        /// <summary>
        /// 条码类型QR
        /// </summary>
        [JsonProperty(PropertyName = "150")]
        public byte QR_enable { get; set; }

        /// <summary>
        /// 条码类型EAN8
        /// </summary>
        [JsonProperty(PropertyName = "200")]
        public byte EAN8Enable { get; set; }
        /// <summary>
        /// 条码类型EAN13
        /// </summary>
        [JsonProperty(PropertyName = "201")]
        public byte EAN13Enable { get; set; }
        /// <summary>
        /// 条码类型UPC
        /// </summary>
        [JsonProperty(PropertyName = "250")]
        public byte UPC_Enable { get; set; }
        /// <summary>
        /// 条码类型CODE2OF5
        /// </summary>
        [JsonProperty(PropertyName = "300")]
        public byte CODE2OF5_Enable { get; set; }


        /// <summary>
        /// 条码类型PDF417
        /// </summary>
        [JsonProperty(PropertyName = "350")]
        public byte PDF_enable { get; set; } // 350 DEC

        /// <summary>
        /// 条码类型Code93
        /// </summary>
        [JsonProperty(PropertyName = "430")]
        public byte CODE93_enable { get; set; } // 430 DEC

        /// <summary>
        ///  条码类型CodeBar
        /// </summary>
        [JsonProperty(PropertyName = "460")]
        public byte CodeBar_enable { get; set; }



        /// <summary>
        /// Each field is 1 when every bit of that type's flag is set in barCodeType, and 0
        /// otherwise, through Convert.ToByte(bool). MicroQR is not tested on its own here, unlike
        /// in DeviceParams, where bit 2 of QR_enable maps to it.
        /// </summary>
        public CodeTypeSwitch(BarCodeType barCodeType) : base("D")
        {
            this.CODE39_enable = Convert.ToByte((barCodeType & BarCodeType.Code39) == BarCodeType.Code39);
            this.CODE128_enable = Convert.ToByte((barCodeType & BarCodeType.Code128) == BarCodeType.Code128);
            this.DM_enable = Convert.ToByte((barCodeType & BarCodeType.DM) == BarCodeType.DM);
            this.QR_enable = Convert.ToByte((barCodeType & BarCodeType.QR) == BarCodeType.QR);
            this.EAN8Enable = Convert.ToByte((barCodeType & BarCodeType.EAN8) == BarCodeType.EAN8);
            this.EAN13Enable = Convert.ToByte((barCodeType & BarCodeType.EAN13) == BarCodeType.EAN13);
            this.UPC_Enable = Convert.ToByte((barCodeType & BarCodeType.UPC) == BarCodeType.UPC);
            this.CODE2OF5_Enable = Convert.ToByte((barCodeType & BarCodeType.CODE2OF5) == BarCodeType.CODE2OF5);
            this.PDF_enable = Convert.ToByte((barCodeType & BarCodeType.PDF) == BarCodeType.PDF);
            this.CODE93_enable = Convert.ToByte((barCodeType & BarCodeType.Code93) == BarCodeType.Code93);
            this.CodeBar_enable = Convert.ToByte((barCodeType & BarCodeType.CodeBar) == BarCodeType.CodeBar);
        }
    }

    /// <summary>
    /// Holds the region-of-interest mode and four margins under codes 505 to 509, the same codes as
    /// the Window properties of DeviceParams. Instances are compared field by field through Equals.
    /// </summary>
    public class ROIParams : BaseConfig<ROIParams>
    {
        [JsonProperty(PropertyName = "505")]
        public byte DECODER_PARAM_windowMode { get; set; }

        [JsonProperty(PropertyName = "506")]
        public byte DECODER_PARAM_windowTop { get; set; }
        [JsonProperty(PropertyName = "507")]
        public byte DECODER_PARAM_windowBottom { get; set; }
        [JsonProperty(PropertyName = "508")]
        public byte DECODER_PARAM_windowLeft { get; set; }
        [JsonProperty(PropertyName = "509")]
        public byte DECODER_PARAM_windowRight { get; set; }

        /// <summary>
        /// Copies the five window fields from a full DefaultLibConfig; a null argument throws.
        /// </summary>
        public ROIParams(DefaultLibConfig fullDParams) : base("D")
        {
            this.DECODER_PARAM_windowMode = fullDParams.DECODER_PARAM_windowMode;
            this.DECODER_PARAM_windowTop = fullDParams.DECODER_PARAM_windowTop;
            this.DECODER_PARAM_windowBottom = fullDParams.DECODER_PARAM_windowBottom;
            this.DECODER_PARAM_windowLeft = fullDParams.DECODER_PARAM_windowLeft;
            this.DECODER_PARAM_windowRight = fullDParams.DECODER_PARAM_windowRight;
        }

        public ROIParams() : base("D")
        {
            this.DECODER_PARAM_windowMode = 3;
            this.DECODER_PARAM_windowTop = 0;
            this.DECODER_PARAM_windowBottom = 100;
            this.DECODER_PARAM_windowLeft = 0;
            this.DECODER_PARAM_windowRight = 100;
        }


        /// <summary>
        /// Equal only to another ROIParams with the same mode and the same four margins. Null or
        /// any other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            var roi = obj as ROIParams;
            if (roi == null) return false;

            return this.DECODER_PARAM_windowMode == roi.DECODER_PARAM_windowMode
                  && this.DECODER_PARAM_windowTop == roi.DECODER_PARAM_windowTop
                    && this.DECODER_PARAM_windowBottom == roi.DECODER_PARAM_windowBottom
                        && this.DECODER_PARAM_windowLeft == roi.DECODER_PARAM_windowLeft
                            && this.DECODER_PARAM_windowRight == roi.DECODER_PARAM_windowRight;
        }

    }

    /// <summary>
    /// 对焦距离 参数设置
    /// </summary>
    public class DistanceFocalParams : BaseConfig<DistanceFocalParams>
    {
        /// <summary>
        ///  对焦距离
        /// </summary>
        [JsonProperty(PropertyName = "517")]
        public ushort IMAGE_PARAM_FocalDistance { get; set; }

        /// <summary>
        /// Defaults to 60 when no distance is passed. The value is stored under code 517, the same
        /// code as CameraParams.FocalDistance.
        /// </summary>
        public DistanceFocalParams(ushort dis = 60) : base("D")
        {

            IMAGE_PARAM_FocalDistance = dis;

        }


    }

    /// <summary>
    /// 参数列表结构
    /// </summary>
    public class KeyValue
    {
        /// <summary>
        /// A plain row of key, description and integer value. DeviceParams fills Key with a numeric
        /// code, or with a fixed label for the combined code-type row.
        /// </summary>
        public KeyValue(string key, string description, int value)
        {
            this.Key = key;
            this.Description = description;
            this.Value = value;
        }

        public string Key { get; set; }
        public string Description { get; set; }
        public int Value { get; set; }
    }
}
