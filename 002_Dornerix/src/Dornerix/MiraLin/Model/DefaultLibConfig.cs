/*
 * Holds one flat set of barcode-decoder and imaging settings for the configuration library that
 * the constructor tags "D". The settings are grouped by symbology (CODE39, CODE128, DM, QR, EAN,
 * UPC, interleaved 2 of 5, PDF, Code93, Codabar) and then by general decode and image parameters.
 * Each public property is serialized by Newtonsoft.Json under a fixed three-digit name such as
 * "000" or "517", not under its C# name. Renaming a property therefore leaves the JSON key
 * unchanged, while editing a PropertyName changes it. The ParamInfo attribute on each property
 * carries description text and value strings. The setters do no range checking, so any value the
 * declared byte, ushort, int or string type allows is stored as is. Only the first three CODE39
 * properties store their values in private fields; all the others are auto-properties.
 */
using Newtonsoft.Json;
using System;

namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// 默认配置库(D)参数
    /// </summary>
    [Serializable]
    public class DefaultLibConfig : BaseConfig<DefaultLibConfig>
    {

        /// <summary>
        /// Passes the tag "D" to BaseConfig&lt;DefaultLibConfig&gt;; the nine-argument ParamInfo
        /// attributes on the CODE39 properties begin with the same "D". The constructor body sets
        /// no properties, so nothing here applies the ParamInfo value strings. Numeric properties
        /// start at their type default of 0, and ImageProcessParam_method_prior starts as null.
        /// </summary>
        public DefaultLibConfig() : base("D")
        {
        }

        #region CODE39

        /// <summary>
        /// CODE39开关
        /// </summary>
        byte Code39开关;

        /// <summary>
        /// CODE39最大长度
        /// </summary>
        ushort Code39最大长度;

        /// <summary>
        /// CODE39最小长度
        /// </summary>
        ushort Code39最小长度;

        /// <summary>
        /// 使能
        /// </summary>
        [JsonProperty(PropertyName = "000")]
        [ParamInfo("D", "默认配置库.CODEINFO.CODE39.使能", "000", "0", "1", "0", 1, 3, "CODE39 使能 0关闭,1开启" )]
        public byte CODE_INFO_CODE39_enable { get => Code39开关; set => Code39开关 = value; }

        /// <summary>
        /// 最大长度
        /// </summary>
        [JsonProperty(PropertyName = "001")]
        [ParamInfo("D", "默认配置库.CODEINFO.CODE39.最大长度", "001", "001", "048", "048",3,3, "CODE39 最大长度 范围 001-048")]
        public ushort CODE_INFO_CODE39_maxLen { get => Code39最大长度; set => Code39最大长度 = value; }

        /// <summary>
        /// 最小长度
        /// </summary>
        [JsonProperty(PropertyName = "002")]
        [ParamInfo("D", "默认配置库.CODEINFO.CODE39.最小长度", "002", "001", "048", "1",3,3, "CODE39 最小长度 范围 001-048")]
        public ushort CODE_INFO_CODE39_minLen { get => Code39最小长度; set => Code39最小长度 = value; }

        /// <summary>
        /// 校验位传输开关
        /// </summary>
        [JsonProperty(PropertyName = "003")]
        [ParamInfo("0", "2", "0", "CODE39 校验位传输开关 0关闭,1开启,不传输,2开启" )]
        public byte CODE_INFO_CODE39_checkDigitMode { get; set; }

        /// <summary>
        /// 结构链接开关
        /// </summary>
        [JsonProperty(PropertyName = "004")]
        [ParamInfo("0", "1", "0", "CODE39 结构链接开关", "V4.0.0.0", "", "", "", "", "", "", "" )]
        public byte CODE_INFO_CODE39_appendEnable { get; set; }

        /// <summary>
        /// 全ASCII模式开关
        /// </summary>
        [JsonProperty(PropertyName = "005")]
        [ParamInfo("0", "1", "0", "CODE39 全ASCII模式开关")]
        public byte CODE_INFO_CODE39_fullAsciiEnable { get; set; }

        /// <summary>
        /// 开始停止位输出开关
        /// </summary>
        [JsonProperty(PropertyName = "006")]
        [ParamInfo("0", "1", "0", "CODE39 开始停止位输出开关")]
        public byte CODE_INFO_CODE39_startStopTransmitEnable { get; set; }

        /// <summary>
        /// Base32编码开关
        /// </summary>
        [JsonProperty(PropertyName = "007")]
        [ParamInfo("0", "1", "0", "CODE39 Base32编码开关" )]
        public byte CODE_INFO_CODE39_base32Enable { get; set; }

        /// <summary>
        /// 反色开关
        /// </summary>
        [JsonProperty(PropertyName = "008")]
        [ParamInfo("0", "1", "0", "CODE39 反色开关 0正色,1正反色兼容" )]
        public byte CODE_INFO_CODE39_inverse { get; set; }


        #endregion

        #region CODE128

        /// <summary>
        /// 使能
        /// </summary>
        [JsonProperty(PropertyName = "040")]
        [ParamInfo("0", "1", "0", "CODE128 使能 0关闭,1开启" )]
        public byte CODE_INFO_CODE128_enable { get; set; }

        /// <summary>
        /// GS128使能
        /// </summary>
        [JsonProperty(PropertyName = "041")]
        [ParamInfo("0", "1", "0", "GS128 使能 0关闭,1开启" )]
        public byte CODE_INFO_CODE128_gs1128Enable { get; set; }

        /// <summary>
        /// ISBT128使能
        /// </summary>
        [JsonProperty(PropertyName = "042")]
        [ParamInfo("0", "1", "0", "ISBT128 使能 0关闭,1开启" )]
        public byte CODE_INFO_CODE128_isbt128Enable { get; set; }

        /// <summary>
        /// 条码长度最大值
        /// </summary>
        [JsonProperty(PropertyName = "043")]
        [ParamInfo("1", "80", "80", "CODE128 条码长度最大值 范围 001-080" )]
        public ushort CODE_INFO_CODE128_maxLen { get; set; }

        /// <summary>
        /// 条码长度最小值
        /// </summary>
        [JsonProperty(PropertyName = "044")]
        [ParamInfo("1", "80", "1", "CODE128 条码长度最小值 范围 001-080" )]
        public ushort CODE_INFO_CODE128_minLen { get; set; }

        /// <summary>
        /// 结构链接开关
        /// </summary>
        [JsonProperty(PropertyName = "045")]
        [ParamInfo("0", "1", "0", "CODE128 结构链接开关" )]
        public byte CODE_INFO_CODE128_appendEnable { get; set; }

        /// <summary>
        /// 反色开关
        /// </summary>
        [JsonProperty(PropertyName = "046")]
        [ParamInfo("0", "1", "0", "CODE128 反色开关 0正色,1正反色兼容" )]
        public byte CODE_INFO_CODE128_c128_inverse { get; set; }

        /// <summary>
        ///反色开关
        /// </summary>
        [JsonProperty(PropertyName = "047")]
        [ParamInfo("0", "1", "0", "GS128 反色开关 0正色,1正反色兼容" )]
        public byte CODE_INFO_CODE128_gsi_128_inverse { get; set; }

        /// <summary>
        /// 分隔符显示开关
        /// </summary>
        [JsonProperty(PropertyName = "048")]
        [ParamInfo("0", "1", "0", "GS128 分隔符显示开关" )]
        public byte CODE_INFO_CODE128_gs1_128_delimiter { get; set; }

        #endregion

        #region DM

        /// <summary>
        /// DM码开关
        /// </summary>
        [JsonProperty(PropertyName = "090")]
        [ParamInfo("0", "1", "0", "DM 开关 0关闭,1正色,2反色,3正反色兼容,+64镜像")]
        public byte CODE_INFO_DM_enable { get; set; }

        /// <summary>
        /// DM码最大长度
        /// </summary>
        [JsonProperty(PropertyName = "091")]
        [ParamInfo("1", "3116", "3116", "DM 条码最大长度" )]
        public ushort CODE_INFO_DM_maxLen { get; set; }

        /// <summary>
        /// DM码最小长度
        /// </summary>
        [JsonProperty(PropertyName = "092")]
        [ParamInfo("1", "3116", "1", "DM 条码最小长度" )]
        public ushort CODE_INFO_DM_minLen { get; set; }

        /// <summary>
        /// DM结构链接开关
        /// </summary>
        [JsonProperty(PropertyName = "093")]
        [ParamInfo("0", "1", "0", "DM 结构链接开关" )]
        public byte CODE_INFO_DM_appendEnable { get; set; }

        /// <summary>
        /// DM最小模块数
        /// </summary>
        [JsonProperty(PropertyName = "094")]
        [ParamInfo("8", "144", "8", "DM 最小模块数" )]
        public byte CODE_INFO_DM_minModuleCnt { get; set; }

        /// <summary>
        /// DM最大模块数
        /// </summary>
        [JsonProperty(PropertyName = "095")]
        [ParamInfo("8", "144", "144", "DM 最大模块数" )]
        public byte CODE_INFO_DM_maxModuleCnt { get; set; }

        /// <summary>
        /// DM低对比度开关
        /// </summary>
        [JsonProperty(PropertyName = "096")]
        [ParamInfo("0", "1", "0", "DM 低对比度开关" )]
        public byte CODE_INFO_DM_lowContrastEnable { get; set; }

        /// <summary>
        /// DM图片占比
        /// </summary>
        [JsonProperty(PropertyName = "097")]
        [ParamInfo("0", "1", "2", "DM 图片占比 0占比较大,1占比一般,2占比较小" )]
        public byte CODE_INFO_DM_symbolSize { get; set; }

        /// <summary>
        /// DM长方形DM码开关
        /// </summary>
        [JsonProperty(PropertyName = "098")]
        [ParamInfo("0", "1", "0", "DM 长方形DM码开关" )]
        public byte CODE_INFO_DM_rectangleEnable { get; set; }

        /// <summary>
        /// DM附加搜索开关
        /// </summary>
        [JsonProperty(PropertyName = "099")]
        [ParamInfo("0", "1", "0", "DM 附加搜索开关" )]
        public byte CODE_INFO_DM_roiSearchEnable { get; set; }

        /// <summary>
        /// DM DPM开关
        /// </summary>
        [JsonProperty(PropertyName = "100")]
        [ParamInfo("0", "1", "0", "DM DPM开关" )]
        public byte CODE_INFO_DM_DPM_Enable { get; set; }

        /// <summary>
        /// DM搜索阈值
        /// </summary>
        [JsonProperty(PropertyName = "101")]
        [ParamInfo(null, null, null, "DM 搜索阈值,不建议配置" )]
        public byte CODE_INFO_DM_edgeThres { get; set; }

        /// <summary>
        /// DM锁定长方形DM开关
        /// </summary>
        [JsonProperty(PropertyName = "102")]
        [ParamInfo("0", "1", "0", "DM 锁定长方形DM开关" )]
        public byte CODE_INFO_DM_rectFixedEnable { get; set; }

        /// <summary>
        /// DM锁定的长方形DM码类型
        /// </summary>
        [JsonProperty(PropertyName = "103")]
        [ParamInfo("0", "5", "0", "DM 锁定的长方形DM码类型 0-8x18,2-8x32,3-12x36,4-16x36,5-16x48" )]
        public byte CODE_INFO_DM_rectType { get; set; }

        /// <summary>
        /// DM无定位符DM码开关
        /// </summary>
        [JsonProperty(PropertyName = "104")]
        [ParamInfo("0", "1", "0", "DM 无定位符DM码开关" )]
        public byte CODE_INFO_DM_nonEll { get; set; }

        /// <summary>
        /// DM角度读取支持
        /// </summary>
        [JsonProperty(PropertyName = "105")]
        [ParamInfo("0", "1", "0", "DM 角度读取支持 0-360度,1-0度,2-90度,3-180度,4-270度" )]
        public byte CODE_INFO_DM_direction { get; set; }

        /// <summary>
        /// DM最小ppm
        /// </summary>
        [JsonProperty(PropertyName = "106")]
        [ParamInfo("1", "65535", "1", "DM 最小ppm" )]
        public ushort CODE_INFO_DM_ppmMin { get; set; }

        /// <summary>
        /// DM最大ppm
        /// </summary>
        [JsonProperty(PropertyName = "107")]
        [ParamInfo("1", "65535", "65535", "DM 最大ppm" )]
        public ushort CODE_INFO_DM_ppmMax { get; set; }

        #endregion

        #region QR

        /// <summary>
        /// 开关
        /// </summary>
        [JsonProperty(PropertyName = "150")]
        [ParamInfo("0", "1", "1", "QR 开关 0关闭 1正色 2反色 3正反色兼容  16镜像")]
        public byte CODE_INFO_QR_enable { get; set; }

        /// <summary>
        /// 条码最大长度
        /// </summary>
        [JsonProperty(PropertyName = "151")]
        [ParamInfo("1", "7089", "7089", "QR 条码最大长度" )]
        public ushort CODE_INFO_QR_maxLen { get; set; }

        /// <summary>
        /// 条码最小长度
        /// </summary>
        [JsonProperty(PropertyName = "152")]
        [ParamInfo("1", "7089", "1", "QR 条码最小长度" )]
        public ushort CODE_INFO_QR_minLen { get; set; }

        /// <summary>
        /// 结构链接开关
        /// </summary>
        [JsonProperty(PropertyName = "153")]
        [ParamInfo("0", "1", "0", "QR 结构链接开关" )]
        public byte CODE_INFO_QR_appendEnable { get; set; }

        /// <summary>
        /// 图片占比
        /// </summary>
        [JsonProperty(PropertyName = "154")]
        [ParamInfo("0", "1", "2", "QR 图片占比 0 占比一般,1 占比较小" )]
        public byte CODE_INFO_QR_symbolSize { get; set; }

        #endregion

        #region EAN

        /// <summary>
        /// EAN8开关
        /// </summary>
        [JsonProperty(PropertyName = "200")]
        [ParamInfo("0", "1", "1", "EAN8 开关" )]
        public byte CODE_INFO_EAN_EAN8Enable { get; set; }

        /// <summary>
        /// EAN13开关
        /// </summary>
        [JsonProperty(PropertyName = "201")]
        [ParamInfo("0", "1", "1", "EAN13 开关" )]
        public byte CODE_INFO_EAN_EAN13Enable { get; set; }

        /// <summary>
        /// EAN8校验位传输开关
        /// </summary>
        [JsonProperty(PropertyName = "202")]
        [ParamInfo("0", "1", "1", "EAN8 校验位传输开关" )]
        public byte CODE_INFO_EAN_ean8checkDigitMode { get; set; }

        /// <summary>
        /// EAN13校验位传输开关
        /// </summary>
        [JsonProperty(PropertyName = "203")]
        [ParamInfo("0", "1", "1", "EAN13 校验位传输开关" )]
        public byte CODE_INFO_EAN_ean13checkDigitMode { get; set; }

        /// <summary>
        /// EAN13 ISBN开关
        /// </summary>
        [JsonProperty(PropertyName = "204")]
        [ParamInfo("0", "1", "0", "EAN13 ISBN开关" )]
        public byte CODE_INFO_EAN_ean13IsbnOn { get; set; }

        /// <summary>
        /// EAN8反色开关
        /// </summary>
        [JsonProperty(PropertyName = "205")]
        [ParamInfo("0", "1", "0", "EAN8 反色开关" )]
        public byte CODE_INFO_EAN_ean8_inverse { get; set; }

        /// <summary>
        /// EAN13反色开关
        /// </summary>
        [JsonProperty(PropertyName = "206")]
        [ParamInfo("0", "1", "0", "EAN13 反色开关" )]
        public byte CODE_INFO_EAN_ean13_inverse { get; set; }

        #endregion

        #region UPC

        /// <summary>
        /// UPCA开关
        /// </summary>
        [JsonProperty(PropertyName = "250")]
        [ParamInfo("0", "1", "1", "UPCA 开关" )]
        public byte CODE_INFO_UPC_UPCAEnable { get; set; }

        /// <summary>
        /// UPCE0开关
        /// </summary>
        [JsonProperty(PropertyName = "251")]
        [ParamInfo("0", "1", "0", "UPCE0 开关" )]
        public byte CODE_INFO_UPC_UPCE0Enable { get; set; }

        /// <summary>
        /// UPCE1开关
        /// </summary>
        [JsonProperty(PropertyName = "252")]
        [ParamInfo("0", "1", "0", "UPCE1 开关" )]
        public byte CODE_INFO_UPC_UPCE1Enable { get; set; }

        /// <summary>
        /// UPC校验位传输开关
        /// </summary>
        [JsonProperty(PropertyName = "253")]
        [ParamInfo("0", "1", "0", "UPC 校验位传输开关" )]
        public byte CODE_INFO_UPC_checkDigitMode { get; set; }

        /// <summary>
        /// UPC反色开关
        /// </summary>
        [JsonProperty(PropertyName = "254")]
        [ParamInfo("0", "1", "0", "UPC 反色开关" )]
        public byte CODE_INFO_UPC_upca_inverse { get; set; }

        #endregion

        #region CODE25

        /// <summary>
        /// 交叉25码开关
        /// </summary>
        [JsonProperty(PropertyName = "300")]
        [ParamInfo("0", "1", "1", "交叉25码 开关" )]
        public byte CODE_INFO_CODE2OF5_I25Enable { get; set; }

        /// <summary>
        /// 交叉25码最大长度
        /// </summary>
        [JsonProperty(PropertyName = "301")]
        [ParamInfo("1", "80", "80", "交叉25码 最大长度" )]
        public ushort CODE_INFO_CODE2OF5_maxLen { get; set; }

        /// <summary>
        /// 交叉25码最小长度
        /// </summary>
        [JsonProperty(PropertyName = "302")]
        [ParamInfo("1", "80", "1", "交叉25码 最小长度" )]
        public ushort CODE_INFO_CODE2OF5_minLen { get; set; }

        /// <summary>
        /// 交叉25码增强输出精度开关
        /// </summary>
        [JsonProperty(PropertyName = "303")]
        [ParamInfo("0", "1", "0", "交叉25码 增强输出精度开关" )]
        public byte CODE_INFO_CODE2OF5_improveBoundsEnable { get; set; }

        /// <summary>
        /// 交叉25码  输出部分字符
        /// </summary>
        [JsonProperty(PropertyName = "304")]
        [ParamInfo("0", "1", "0", "交叉25码  输出部分字符" )]
        public ushort CODE_INFO_CODE2OF5_partial { get; set; }

        /// <summary>
        /// 交叉25码  静区
        /// </summary>
        [JsonProperty(PropertyName = "305")]
        [ParamInfo("0", "1", "0", "交叉25码  静区 0标准静区 1一侧窄静区 2二侧窄静区" )]
        public byte CODE_INFO_CODE2OF5_shortMargin { get; set; }

        /// <summary>
        /// 交叉25码  校验位传输开关
        /// </summary>
        [JsonProperty(PropertyName = "306")]
        [ParamInfo("0", "1", "0", "交叉25码  校验位传输开关 0关闭 1开启,不传输 2开启,传输" )]
        public byte CODE_INFO_CODE2OF5_checkDigitMode { get; set; }

        /// <summary>
        /// 交叉25码  反色
        /// </summary>
        [JsonProperty(PropertyName = "307")]
        [ParamInfo("0", "1", "0", "交叉25码  反色" )]
        public byte CODE_INFO_CODE2OF5_i25_inverse { get; set; }

        #endregion

        #region PDF 

        /// <summary>
        /// PDF码开关
        /// </summary>
        [JsonProperty(PropertyName = "350")]
        [ParamInfo("0", "1", "1", "PDF码 开关" )]
        public byte CODE_INFO_PDF_enable { get; set; }

        /// <summary>
        /// MicroPDF码开关
        /// </summary>
        [JsonProperty(PropertyName = "351")]
        [ParamInfo("0", "1", "1", "MicroPDF码 开关" )]
        public byte CODE_INFO_PDF_MicroPdfEnable { get; set; }

        /// <summary>
        /// PDF码最大长度
        /// </summary>
        [JsonProperty(PropertyName = "352")]
        [ParamInfo("1", "2750", "2750", "PDF码 最大长度" )]
        public ushort CODE_INFO_PDF_maxLen { get; set; }

        /// <summary>
        /// PDF码最小长度
        /// </summary>
        [JsonProperty(PropertyName = "353")]
        [ParamInfo("1", "2750", "1", "PDF码 最小长度" )]
        public ushort CODE_INFO_PDF_minLen { get; set; }

        /// <summary>
        /// MicroPDF码最大长度
        /// </summary>
        [JsonProperty(PropertyName = "354")]
        [ParamInfo("1", "366", "366", "MicroPDF码 最大长度" )]
        public ushort CODE_INFO_PDF_microPdfmaxlen { get; set; }

        /// <summary>
        /// MicroPDF码最小长度
        /// </summary>
        [JsonProperty(PropertyName = "355")]
        [ParamInfo("1", "366", "1", "MicroPDF码 最小长度" )]
        public ushort CODE_INFO_PDF_microPdfminlen { get; set; }

        /// <summary>
        /// 反色
        /// </summary>
        [JsonProperty(PropertyName = "356")]
        [ParamInfo("0", "1", "0", "PDF码  反色" )]
        public byte CODE_INFO_PDF_pdf417_inverse { get; set; }

        /// <summary>
        ///  反色
        /// </summary>
        [JsonProperty(PropertyName = "357")]
        [ParamInfo("0", "1", "0", "MicroPDF码  反色" )]
        public byte CODE_INFO_PDF_micropdf_inverse { get; set; }

        #endregion

        #region CODE93

        /// <summary>
        /// Code93码开关
        /// </summary>
        [JsonProperty(PropertyName = "430")]
        [ParamInfo("0", "1", "1", "Code93码 开关" )]
        public byte CODE_INFO_CODE93_enable { get; set; }

        /// <summary>
        /// Code93码最大长度
        /// </summary>
        [JsonProperty(PropertyName = "431")]
        [ParamInfo("1", "80", "80", "Code93码 最大长度" )]
        public ushort CODE_INFO_CODE93_maxLen { get; set; }

        /// <summary>
        /// Code93码最小长度
        /// </summary>
        [JsonProperty(PropertyName = "432")]
        [ParamInfo("1", "80", "1", "Code93码 最小长度" )]
        public ushort CODE_INFO_CODE93_minLen { get; set; }

        /// <summary>
        /// Code93码  反色
        /// </summary>
        [JsonProperty(PropertyName = "433")]
        [ParamInfo("0", "1", "0", "Code93码  反色" )]
        public byte CODE_INFO_CODE93_inverse { get; set; }
        #endregion

        #region codeBar

        /// <summary>
        /// Codabar 开关
        /// </summary>
        [JsonProperty(PropertyName = "460")]
        [ParamInfo("0", "1", "1", "Codabar 开关" )]
        public byte CODE_INFO_codeBar_enable { get; set; }

        /// <summary>
        /// Codabar 最大长度
        /// </summary>
        [JsonProperty(PropertyName = "461")]
        [ParamInfo("1", "60", "60", "Codabar 最大长度" )]
        public byte CODE_INFO_codeBar_maxLen { get; set; }

        /// <summary>
        /// Codabar 最小长度
        /// </summary>
        [JsonProperty(PropertyName = "462")]
        [ParamInfo("1", "60", "1", "Codabar 最小长度" )]
        public byte CODE_INFO_codeBar_minLen { get; set; }

        /// <summary>
        /// Codabar  校验位传输开关
        /// </summary>
        [JsonProperty(PropertyName = "463")]
        [ParamInfo("0", "1", "0", "Codabar  校验位传输开关 0关闭 1开启,不传输 2开启,传输" )]
        public byte CODE_INFO_codeBar_checkDigitMode { get; set; }

        /// <summary>
        /// Codabar  开始停止位输出开关
        /// </summary>
        [JsonProperty(PropertyName = "464")]
        [ParamInfo("0", "1", "0", "Codabar  开始停止位输出开关" )]
        public byte CODE_INFO_codeBar_startAndStop { get; set; }

        /// <summary>
        /// Codabar  反色
        /// </summary>
        [JsonProperty(PropertyName = "465")]
        [ParamInfo("0", "1", "0", "Codabar  反色" )]
        public byte CODE_INFO_codeBar_inverse { get; set; }

        #endregion

        #region 解码参数

        /// <summary>
        /// 解码超时时间ms
        /// </summary>
        [JsonProperty(PropertyName = "500")]
        [ParamInfo("10","1800", "800", "解码超时时间ms" )]
        public ushort DECODER_PARAM_decodeOverTime { get; set; }

        /// <summary>
        /// 滤镜预处理
        /// </summary>
        [JsonProperty(PropertyName = "501")]
        [ParamInfo("0","2","0", "滤镜预处理 0无滤镜,1膨胀,2腐蚀" )]
        public byte DECODER_PARAM_filtersMode { get; set; }

        /// <summary>
        /// 滤镜系数
        /// </summary>
        [JsonProperty(PropertyName = "502")]
        [ParamInfo("1","4","1", "滤镜系数 1-Low,2-MidLow,3-MidHigh,4-High" )]
        public byte DECODER_PARAM_filtersParam { get; set; }

        /// <summary>
        /// 图像水平中心
        /// </summary>
        [JsonProperty(PropertyName = "503")]
        [ParamInfo(null, null, "960", "图像水平中心")]
        public ushort DECODER_PARAM_imgCenterX { get; set; }

        /// <summary>
        /// 图像垂直中心
        /// </summary>
        [JsonProperty(PropertyName = "504")]
        [ParamInfo(null, null, "540", "图像垂直中心")]
        public ushort DECODER_PARAM_imgCenterY { get; set; }

        /// <summary>
        /// 窗口模式
        /// </summary>
        [JsonProperty(PropertyName = "505")]
        [ParamInfo(null, null, "3", "窗口模式 0全图模式,3窗口模式 " )]
        public byte DECODER_PARAM_windowMode { get; set; }

        /// <summary>
        /// 窗口Top
        /// </summary>
        [JsonProperty(PropertyName = "506")]
        [ParamInfo("0","100", "0", "ROI Top的百分比" )]
        public byte DECODER_PARAM_windowTop { get; set; }

        /// <summary>
        /// 窗口Bottom
        /// </summary>
        [JsonProperty(PropertyName = "507")]
        [ParamInfo("0","100", "100", "ROI Bottom的百分比" )]
        public byte DECODER_PARAM_windowBottom { get; set; }

        /// <summary>
        /// 窗口Left
        /// </summary>
        [JsonProperty(PropertyName = "508")]
        [ParamInfo("0","100", "0", "ROI Lef的百分比" )]
        public byte DECODER_PARAM_windowLeft { get; set; }

        /// <summary>
        /// 窗口Right
        /// </summary>
        [JsonProperty(PropertyName = "509")]
        [ParamInfo("0","100", "100", "ROI Right的百分比" )]
        public byte DECODER_PARAM_windowRight { get; set; }

        /// <summary>
        /// 图像高度
        /// </summary>
        [JsonProperty(PropertyName = "510")]
        [ParamInfo(null, null, "1080", "图像高度(只读)")]
        public ushort DECODER_PARAM_imgHeight { get; set; }

        /// <summary>
        /// 图像宽度
        /// </summary>
        [JsonProperty(PropertyName = "511")]
        [ParamInfo(null, null, "1920", "图像宽度(只读)")]
        public ushort DECODER_PARAM_imgWidth { get; set; }

        /// <summary>
        /// 图像反色
        /// </summary>
        [JsonProperty(PropertyName = "512")]
        [ParamInfo("0","1", "0", "图像反色" )]
        public byte DECODER_PARAM_codebarReverse { get; set; }

        /// <summary>
        /// 寻码模式
        /// </summary>
        [JsonProperty(PropertyName = "513")]
        [ParamInfo("0","1", "0", "寻码模式" )]
        public byte DECODER_PARAM_cyclingFinder { get; set; }

        /// <summary>
        /// 寻码方向
        /// </summary>
        [JsonProperty(PropertyName = "514")]
        [ParamInfo("0", "1", "0", "寻码方向 1 水平 2 垂直 4 斜向 8 反斜向" )]
        public byte DECODER_PARAM_cyclingFinderDirection { get; set; }

        /// <summary>
        /// 固定曝光值
        /// </summary>
        [JsonProperty(PropertyName = "515")]
        [ParamInfo("40", "3000", "270", "固定曝光值" )]
        public int IMAGE_PARAM_EXPOSURE_PARAM_nFixedExposure { get; set; }

        /// <summary>
        /// 固定增益值
        /// </summary>
        [JsonProperty(PropertyName = "516")]
        [ParamInfo("1", "112", "3", "固定增益值" )]
        public int IMAGE_PARAM_EXPOSURE_PARAM_nFixedGain { get; set; }

        /// <summary>
        /// 焦距
        /// </summary>
        [JsonProperty(PropertyName = "517")]
        [ParamInfo("0", "1000", "150", "焦距" )]
        public ushort IMAGE_PARAM_FocalDistance { get; set; }

        /// <summary>
        /// 灯组控制
        /// </summary>
        [JsonProperty(PropertyName = "518")]
        [ParamInfo("0", "255", "240", "灯组控制" )]
        public byte IMAGE_PARAM_lightCtl { get; set; }

        /// <summary>
        /// 照明等级
        /// </summary>
        [JsonProperty(PropertyName = "519")]
        [ParamInfo("", "","0", "照明等级")]
        public byte IMAGE_PARAM_illumLevel { get; set; }

        /// <summary>
        /// 图像预处理开关
        /// </summary>
        [JsonProperty(PropertyName = "520")]
        [ParamInfo("0","1", "0", "图像预处理开关" )]
        public byte ImageProcessParam_enable { get; set; }

        /// <summary>
        /// 图像预处理优先级
        /// </summary>
        [JsonProperty(PropertyName = "521")]
        [ParamInfo(null, null, "00000000", "图像预处理优先级 0不使用/1膨胀/2腐蚀/3中值滤波/4 3x3高斯滤波/5 5x5高斯滤波/6直方图均衡/7自适应二值化" )]
        public string ImageProcessParam_method_prior { get; set; }
        #endregion
    }
}
