/*
 * Holds a per-symbology set of decoder restriction settings (lengths, check-digit modes, enable
 * flags and Data Matrix search options) and moves them to and from a LibConfig. The full
 * constructor copies every group at once. SetCodeTypeParams copies only the group picked by the
 * code type byte. GetCodeTypeConfig writes every group back into a caller's LibConfig. ToString
 * reads the shared codeType field against StaticResource.BarCodeType and builds a localized text
 * summary of the matching group from the WPF application resources, so the code type must be set,
 * through a constructor, SetCodeTypeParams or setCodeType, before the text is meaningful.
 */
using Dornerix.MiraLin.Model;
using QuabeRex.Resource;
using System;
using System.Windows;

namespace QuabeRex.Models
{
    /// <summary>
    /// One instance carries the settings of all symbologies at once, but only the codeType field
    /// decides which group SetCodeTypeParams refreshes and which group ToString describes. Groups
    /// that are not selected keep whatever values they last received.
    /// </summary>
    public class CodeTypeParams
    {
        /// <summary>
        /// The selected symbology as a single byte. SetCodeTypeParams reads it as a character code,
        /// and ToString uses it as the key into StaticResource.BarCodeType. It is never written
        /// back by GetCodeTypeConfig, so changing it here does not change the LibConfig's own code
        /// type.
        /// </summary>
        private byte codeType;
        /// <summary>
        /// Each property below is assigned straight from, and back to, the LibConfig field of the
        /// same name with no cast. Changing the type of one side therefore needs the matching
        /// change on the other, or the copy lines stop compiling or start narrowing.
        /// </summary>
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_min_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_max_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_start_stop { get; set; }
        /// <summary>
        /// The Code39 group has seven values. SetCodeTypeParams refreshes all seven together under
        /// case 'b'. ToString shows five of them: min_len, max_len, check_digit_mode,
        /// full_ascii_enabled and start_end_char.
        /// </summary>
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_min_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_max_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_append_enable { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_full_ascii_enabled { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_start_end_char { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_base32_enable { get; set; }
        /// <summary>
        /// The interleaved 2 of 5 group. Its check_digit_mode follows the same three-way reading as
        /// Codabar and Code39 in ToString: 0 means off, 1 means on without transmit, and any other
        /// value means on and transmit.
        /// </summary>
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_min_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_max_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_min_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_max_len { get; set; }
        /// <summary>
        /// The Code128 minimum is a byte but its maximum is an int, and the GS1-128 and ISBT-128
        /// maxima below are also int. A maximum above 255 can be held here even though the minimum
        /// cannot.
        /// </summary>
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_min_len { get; set; }
        public int CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_max_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_appendEnable { get; set; }
        /// <summary>
        /// The GS1-128 and ISBT-128 pairs are refreshed together under the single case 'I' in
        /// SetCodeTypeParams. The "GS1-128" branch of ToString prints only the GS1 pair, so ISBT
        /// values never appear in the summary text.
        /// </summary>
        public byte CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_min_len { get; set; }
        public int CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_max_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_min_len { get; set; }
        public int CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_max_len { get; set; }
        /// <summary>
        /// The UPC-A setting is read by ToString only as zero versus nonzero, so any value above 0
        /// displays as the "yes" resource.
        /// </summary>
        public byte CODE_RESTRICT_PARAM_RESTRICT_UPCA_PARAM_check_digit_transmit { get; set; }
        /// <summary>
        /// The EAN-13 and EAN-8 length limits are strings, unlike the numeric limits of the other
        /// symbologies. They stay null on an instance built with the parameterless constructor, and
        /// ToString never prints them.
        /// </summary>
        public string CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_min_len { get; set; }
        public string CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_max_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_check_digit_transmit { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_isbn_no { get; set; }
        public string CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_min_len { get; set; }
        public string CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_max_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_check_digit_transmit { get; set; }
        /// <summary>
        /// The two-dimensional symbologies (PDF417, MicroPDF417, QR, Data Matrix) use ushort length
        /// limits, allowing values up to 65535 where the linear codes use byte.
        /// </summary>
        public ushort CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_min_len { get; set; }
        public ushort CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_max_len { get; set; }
        public ushort CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_min_len { get; set; }
        public ushort CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_max_len { get; set; }
        public ushort CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_min_len { get; set; }
        public ushort CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_max_len { get; set; }
        /// <summary>
        /// The QR append flag is a string, unlike the byte append flags of Code39, Code128 and Data
        /// Matrix, so it is null by default rather than 0.
        /// </summary>
        public string CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_appendEnable { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize { get; set; }
        /// <summary>
        /// The Data Matrix group is the largest, with seventeen values, all copied together under
        /// case 'w'. ToString reports only min_len, max_len, symbol_size, rectangleEnable,
        /// dpm_search and lowContrastEnable. The module-count, ppm, edge, ROI, direction and
        /// rectangle-type settings are carried through but never displayed.
        /// </summary>
        public ushort CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_min_len { get; set; }
        public ushort CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_max_len { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_dpm_search { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_append_enable { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_minModuleCnt { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_maxModuleCnt { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_lowContrastEnable { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectangleEnable { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_roiSearchEnable { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_edgeThres { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectFixedEnable { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectType { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_nonEll { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_direction { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMin { get; set; }
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMax { get; set; }

        /// <summary>
        /// Takes a full snapshot of libc: the code type and every symbology group, whatever the
        /// code type is. A null libc throws NullReferenceException on the first line.
        /// </summary>
        public CodeTypeParams(LibConfig libc)
        {
            // The code type is stored first, but nothing in this constructor branches on it. It
            // only matters later to ToString and to any subsequent SetCodeTypeParams call.
            this.codeType = libc.codeType;

            // The copies are grouped by symbology in the same order as GetCodeTypeConfig, with
            // Data Matrix first. Keep the two lists in step when a setting is added, or the round
            // trip through LibConfig will drop it.
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_min_len;//    Data matrix最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_max_len;//    Data matrix最大长度
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size;//    Data matrix码长，小，中，大。
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_dpm_search = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_dpm_search;//    DPM搜索使能： 关闭， 打开。
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_append_enable = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_append_enable;// 附加码使能。
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_minModuleCnt = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_minModuleCnt;
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_maxModuleCnt = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_maxModuleCnt;
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_lowContrastEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_lowContrastEnable;//  低对比度搜索使能： 关闭， 打开。
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectangleEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectangleEnable; //    长方码使能
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_roiSearchEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_roiSearchEnable;
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_edgeThres = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_edgeThres;
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectFixedEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectFixedEnable;//  长方码固定码长优化。
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectType = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectType;// 长方码规格
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_nonEll = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_nonEll;// 圆角支持使能。
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_direction = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_direction;// 方向支持模式
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMin = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMin;
            this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMax = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMax;
            this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_min_len;//    codebar最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_max_len;//    codebar最大长度
            this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode = libc.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode;// 校验模式 。
            this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_start_stop = libc.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_start_stop;//    起始结束符模式
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_min_len;    //code39最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_max_len;//    code39最大长度
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode;// 校验模式
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_append_enable = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_append_enable;// 附加码使能
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_full_ascii_enabled = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_full_ascii_enabled;// 全ascii编码
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_start_end_char = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_start_end_char;// 起始结束符模式
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_base32_enable = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_base32_enable;//  Base32解码模式
            this.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_min_len;    //ITF25最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_max_len;//    ITF25最大长度
            this.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode = libc.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode;// 校验位模式
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_min_len;//    code93最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_max_len;// code93最大长度
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_min_len;//    code128最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_max_len;// code128最大长度
            this.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_appendEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_appendEnable;//    附加码使能
            this.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_min_len;//    gs1（EAN128)最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_max_len;//    gs1（EAN128）最大长度
            this.CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_min_len;//    Isbt128最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_max_len;// Isbt128最大长度
            this.CODE_RESTRICT_PARAM_RESTRICT_UPCA_PARAM_check_digit_transmit = libc.CODE_RESTRICT_PARAM_RESTRICT_UPCA_PARAM_check_digit_transmit;//    check位输出  

            this.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_min_len;//    ean13最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_max_len;//    ean13最大长度
            this.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_check_digit_transmit = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_check_digit_transmit;// check位输出   
            this.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_isbn_no = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_isbn_no;// ean13 isbn转换

            this.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_min_len;//    ean8最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_max_len;// ean8最大长度
            this.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_check_digit_transmit = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_check_digit_transmit;// check位输出
            this.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_min_len;//    PDF417最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_max_len;// PDF417最大长度

            this.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_min_len;//    secode（micropdf417）最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_max_len;// secode（micropdf417）最大长度

            this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_min_len;//    QR码最小长度
            this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_max_len;// QR码最大长度
            this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_appendEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_appendEnable;// 附加码            
            this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize = libc.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize;// MacroQRcode码长
        }
        /// <summary>
        /// Leaves every numeric setting at 0, every string setting null and codeType at 0. With a
        /// zero code type, ToString falls back to the 'a' key unless 0 is itself a key of
        /// StaticResource.BarCodeType.
        /// </summary>
        public CodeTypeParams()
        {
        }
        /// <summary>
        /// Refreshes a single symbology group from libc, chosen by libc.codeType, and leaves every
        /// other group untouched. This lets one instance collect settings for several symbologies
        /// over repeated calls. The stored code type is always replaced, even when the switch
        /// matches no case and nothing else is copied.
        /// </summary>
        public void SetCodeTypeParams(LibConfig libc)
        {
            // The field is assigned before the switch, so after a call with an unknown code type
            // the instance reports that new type in ToString while still holding the older
            // parameter values.
            this.codeType = libc.codeType;
            // Convert.ToChar on a byte yields the character with that code. For example, 119
            // becomes 'w' and selects the Data Matrix copy below, and 73 becomes 'I' and selects
            // the GS1/ISBT pair. Upper and lower case letters are different cases here.
            char bt = Convert.ToChar(codeType);
            switch (bt)
            {
                // Each case copies exactly the properties of one group, matching the grouping of
                // the full constructor. Case 'a' fills the four Codabar settings.
                case 'a':
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_min_len;//    codebar最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_max_len;//    codebar最大长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode = libc.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode;// 校验模式 。
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_start_stop = libc.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_start_stop;//    起始结束符模式
                    break;
                case 'b':
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_min_len;    //code39最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_max_len;//    code39最大长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode;// 校验模式
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_append_enable = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_append_enable;// 附加码使能
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_full_ascii_enabled = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_full_ascii_enabled;// 全ascii编码
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_start_end_char = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_start_end_char;// 起始结束符模式
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_base32_enable = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_base32_enable;//  Base32解码模式
                    break;
                case 'e':
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_min_len;    //ITF25最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_max_len;//    ITF25最大长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode = libc.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode;// 校验位模式
                    break;
                case 'i':
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_min_len;//    code93最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_max_len;// code93最大长度
                    break;
                case 'j':
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_min_len;//    code128最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_max_len;// code128最大长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_appendEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_appendEnable;//    附加码使能
                    break;
                // This one case fills two groups, GS1-128 and ISBT-128, so both pairs always
                // change together when this code type is applied.
                case 'I':
                    this.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_min_len;//    gs1（EAN128)最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_max_len;//    gs1（EAN128）最大长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_min_len;//    Isbt128最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_max_len;// Isbt128最大长度 
                    break;
                case 'c':
                    this.CODE_RESTRICT_PARAM_RESTRICT_UPCA_PARAM_check_digit_transmit = libc.CODE_RESTRICT_PARAM_RESTRICT_UPCA_PARAM_check_digit_transmit;//    check位输出
                    break;
                case 'd':
                    this.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_min_len;//    ean13最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_max_len;//    ean13最大长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_check_digit_transmit = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_check_digit_transmit;// check位输出   
                    this.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_isbn_no = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_isbn_no;// ean13 isbn转换
                    break;

                case 'D':
                    this.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_min_len;//    ean8最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_max_len;// ean8最大长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_check_digit_transmit = libc.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_check_digit_transmit;// check位输出
                    break;
                case 'r':
                    this.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_min_len;//    PDF417最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_max_len;// PDF417最大长度
                    break;
                case 'R':
                    this.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_min_len;//    secode（micropdf417）最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_max_len;// secode（micropdf417）最大长度
                    break;
                case 's':
                    this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_min_len;//    QR码最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_max_len;// QR码最大长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_appendEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_appendEnable;// 附加码            
                    this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize = libc.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize;// MacroQRcode码长
                    break;
                case 'w':
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_min_len = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_min_len;//    Data matrix最小长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_max_len = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_max_len;//    Data matrix最大长度
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size;//    Data matrix码长，小，中，大。
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_dpm_search = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_dpm_search;//    DPM搜索使能： 关闭， 打开。
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_append_enable = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_append_enable;// 附加码使能。
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_minModuleCnt = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_minModuleCnt;
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_maxModuleCnt = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_maxModuleCnt;
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_lowContrastEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_lowContrastEnable;//  低对比度搜索使能： 关闭， 打开。
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectangleEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectangleEnable; //    长方码使能
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_roiSearchEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_roiSearchEnable;
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_edgeThres = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_edgeThres;
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectFixedEnable = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectFixedEnable;//  长方码固定码长优化。
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectType = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectType;// 长方码规格
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_nonEll = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_nonEll;// 圆角支持使能。
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_direction = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_direction;// 方向支持模式
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMin = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMin;
                    this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMax = libc.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMax;
                    break;
                // Any code type without a case, including the ones ToString treats as "All" or
                // "OCR", copies nothing. The code type stored above is still kept.
                default:
                    break;
            }
        }

        /// <summary>
        /// Pushes every group back into the caller's LibConfig, whichever code type is selected, so
        /// groups never refreshed since construction overwrite the caller's values with this
        /// instance's copies (zero or null after the parameterless constructor). Because the
        /// parameter is passed by ref, the writes reach the caller's variable whether LibConfig is
        /// a class or a struct. The code type itself is not written.
        /// </summary>
        internal void GetCodeTypeConfig(ref LibConfig libConfig)
        {
            // The order mirrors the full constructor, with Data Matrix first, then the linear
            // codes, EAN, PDF417, MicroPDF417 and QR last.
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_min_len;//    Data matrix最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_max_len;//    Data matrix最大长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size;//    Data matrix码长，小，中，大。
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_dpm_search = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_dpm_search;//    DPM搜索使能： 关闭， 打开。
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_append_enable = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_append_enable;// 附加码使能。
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_minModuleCnt = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_minModuleCnt;
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_maxModuleCnt = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_maxModuleCnt;
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_lowContrastEnable = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_lowContrastEnable;//  低对比度搜索使能： 关闭， 打开。
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectangleEnable = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectangleEnable; //    长方码使能
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_roiSearchEnable = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_roiSearchEnable;
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_edgeThres = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_edgeThres;
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectFixedEnable = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectFixedEnable;//  长方码固定码长优化。
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectType = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectType;// 长方码规格
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_nonEll = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_nonEll;// 圆角支持使能。
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_direction = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_direction;// 方向支持模式
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMin = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMin;
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMax = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMax;
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_min_len;//    codebar最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_max_len;//    codebar最大长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode = CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode;// 校验模式 。
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_start_stop = CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_start_stop;//    起始结束符模式
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_min_len;    //code39最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_max_len;//    code39最大长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode = CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode;// 校验模式
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_append_enable = CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_append_enable;// 附加码使能
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_full_ascii_enabled = CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_full_ascii_enabled;// 全ascii编码
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_start_end_char = CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_start_end_char;// 起始结束符模式
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_base32_enable = CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_base32_enable;//  Base32解码模式
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_min_len;    //ITF25最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_max_len;//    ITF25最大长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode = CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode;// 校验位模式
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_min_len;//    code93最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_max_len;// code93最大长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_min_len;//    code128最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_max_len;// code128最大长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_appendEnable = CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_appendEnable;//    附加码使能
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_min_len;//    gs1（EAN128)最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_max_len;    //gs1（EAN128）最大长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_min_len;//    Isbt128最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_max_len;// Isbt128最大长度  
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_UPCA_PARAM_check_digit_transmit = CODE_RESTRICT_PARAM_RESTRICT_UPCA_PARAM_check_digit_transmit;//    check位输出  

            libConfig.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_min_len;//    ean13最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_max_len;//    ean13最大长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_check_digit_transmit = CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_check_digit_transmit;// check位输出   
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_isbn_no = CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_isbn_no;// ean13 isbn转换

            libConfig.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_min_len;//    ean8最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_max_len;// ean8最大长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_check_digit_transmit = CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_check_digit_transmit;// check位输出
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_min_len;//    PDF417最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_max_len;// PDF417最大长度

            libConfig.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_min_len;//    secode（micropdf417）最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_max_len;// secode（micropdf417）最大长度

            libConfig.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_min_len = CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_min_len;//    QR码最小长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_max_len = CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_max_len;// QR码最大长度
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_appendEnable = CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_appendEnable;// 附加码            
            libConfig.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize = CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize;// MacroQRcode码长
        }

        /// <summary>
        /// Builds the human-readable summary of the selected group. The labels are looked up from
        /// Application.Current.Resources, so the text follows the application's loaded language
        /// resources. The method returns null for types the dictionary names "All" or "OCR", or
        /// whose name is null, and returns the type name alone for types without a parameter
        /// summary. Any exception while building the text, for example when Application.Current is
        /// null, makes it return the default object text instead.
        /// </summary>
        public override string ToString()
        {
            // The whole lookup and formatting sits inside one try, so callers such as list
            // bindings never see an exception from this method.
            try
            {
                // An unknown code type is replaced by the character code of 'a' (97) in the field
                // itself. The instance keeps that value after ToString returns, and later calls
                // and setCodeType see the replaced value.
                if (!StaticResource.BarCodeType.ContainsKey(codeType)) codeType = Convert.ToByte('a');
                // A null name is tested before the switch, because switching on a null string
                // would match no case and fall to the default branch, which would then return null
                // anyway.
                if (StaticResource.BarCodeType[codeType] == null || StaticResource.BarCodeType[codeType] == "All" || StaticResource.BarCodeType[codeType] == "OCR")
                {
                    return null;
                }
                string res;
                // The branch is chosen by the display name stored in StaticResource.BarCodeType,
                // not by the raw byte. Renaming an entry in that dictionary silently sends the
                // type to the default branch.
                switch (StaticResource.BarCodeType[codeType])
                {
                    // Lines are separated by "\r\n", with ";" after most values. For example, min
                    // 1, max 100, symbol_size 1, rectangleEnable 0, dpm_search 2 and
                    // lowContrastEnable 0 give the lines MinLen:1; MaxLen:100; CodeSize:General;
                    // Rectangle:No and DPM:On;LowContrast:Off, with each label taken from the
                    // resources except the literal "DPM".
                    case "Data Matrix":
                        // Note the order: 0 maps to the "Larger" resource, 1 to "General", and
                        // every other value, such as 2 or 255, to "Smaller". QR below uses a
                        // different mapping for the same kind of setting.
                        string size = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size == 0 ? Application.Current.Resources["codeTypeParamsLarger"].ToString() :
                            (CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size == 1 ? Application.Current.Resources["codeTypeParamsGeneral"].ToString() : Application.Current.Resources["codeTypeParamsSmaller"].ToString());
                        // The enable flags are tested as greater than zero, so any nonzero byte
                        // counts as enabled, not just 1.
                        string reced = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectangleEnable > 0 ? Application.Current.Resources["codeTypeParamsYes"].ToString() : Application.Current.Resources["codeTypeParamsNo"].ToString();
                        string dpm = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_dpm_search > 0 ? Application.Current.Resources["codeTypeParamsOn"].ToString() : Application.Current.Resources["codeTypeParamsOff"].ToString();
                        string lc = CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_lowContrastEnable > 0 ? Application.Current.Resources["codeTypeParamsOn"].ToString() : Application.Current.Resources["codeTypeParamsOff"].ToString();
                        // The rectangle line ends without ";", unlike the lines before it, and DPM
                        // and low contrast share the final line separated by ";".
                        res = $"{Application.Current.Resources["codeTypeParamsMinLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_min_len};" +
                            $"\r\n{Application.Current.Resources["codeTypeParamsMaxLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_max_len};\r\n" +
                            Application.Current.Resources["codeTypeParamsCodeSize"].ToString() + ":" + size +
                            ";\r\n" + Application.Current.Resources["codeTypeParamsRectangle"].ToString() + ":" + reced +
                            "\r\n" + "DPM:" + dpm + ";" + Application.Current.Resources["codeTypeParamsLowContrast"].ToString() + ":" + lc;
                        return res;
                    // Codabar prints four lines. The check mode uses the three-way mapping: 0
                    // means the check digit is off, 1 means it is checked but not transmitted, and
                    // any other value, e.g. 2 or 7, means checked and transmitted.
                    case "Codabar":
                        // Nested conditional operators pick the label. Values from 2 upward all
                        // land on the last resource, so new modes added later would display as "on
                        // and transmit" until this mapping is extended.
                        string m = this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode == 0 ? Application.Current.Resources["codeTypeParamsCheckDigitOff"].ToString() :
                            (this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode == 1 ? Application.Current.Resources["codeTypeParamsCheckDigitOnNoTransmit"].ToString() : Application.Current.Resources["codeTypeParamsCheckDigitOnAndTransmit"].ToString());
                        string ss = this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_start_stop > 0 ? Application.Current.Resources["codeTypeParamsYes"].ToString() : Application.Current.Resources["codeTypeParamsNo"].ToString();
                        res = $"{Application.Current.Resources["codeTypeParamsMinLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_min_len};" +
                            $"\r\n{Application.Current.Resources["codeTypeParamsMaxLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_max_len};\r\n" +
                            $"{Application.Current.Resources["codeTypeParamsCheckCharacter"].ToString()}:{m};\r\n" +
                           Application.Current.Resources["codeTypeParamsStartEndChar"].ToString() + ":" + ss;
                        return res;
                    // Code39 prints five lines: lengths, check mode, full ASCII and start/end
                    // character. The append and Base32 settings held in the group are not shown.
                    case "Code39":
                        string o = this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode == 0 ? Application.Current.Resources["codeTypeParamsCheckDigitOff"].ToString() :
                            (this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode == 1 ? Application.Current.Resources["codeTypeParamsCheckDigitOnNoTransmit"].ToString() : Application.Current.Resources["codeTypeParamsCheckDigitOnAndTransmit"].ToString());
                        string sas = this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_start_end_char > 0 ? Application.Current.Resources["codeTypeParamsYes"].ToString() : Application.Current.Resources["codeTypeParamsNo"].ToString();
                        string fa = this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_full_ascii_enabled > 0 ? Application.Current.Resources["codeTypeParamsYes"].ToString() : Application.Current.Resources["codeTypeParamsNo"].ToString();
                        res = $"{Application.Current.Resources["codeTypeParamsMinLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_min_len};\r\n" +
                            $"{Application.Current.Resources["codeTypeParamsMaxLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_max_len};\r\n" +
                            $"{Application.Current.Resources["codeTypeParamsCheckCharacter"].ToString()}:{o};\r\n" +
                            $"{Application.Current.Resources["codeTypeParamsFullASCII"].ToString()}:{fa};\r\n" +
                           Application.Current.Resources["codeTypeParamsStartEndChar"].ToString() + ":" + sas;
                        return res;
                    // The interleaved 2 of 5 summary has three lines, the last being the check
                    // mode with the same 0, 1 or other mapping as Codabar.
                    case "ITF25":
                        string cm = this.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode == 0 ? Application.Current.Resources["codeTypeParamsCheckDigitOff"].ToString() :
                          (this.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode == 1 ? Application.Current.Resources["codeTypeParamsCheckDigitOnNoTransmit"].ToString() : Application.Current.Resources["codeTypeParamsCheckDigitOnAndTransmit"].ToString());
                        res = $"{Application.Current.Resources["codeTypeParamsMinLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_min_len};\r\n" +
                            $"{Application.Current.Resources["codeTypeParamsMaxLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_max_len};\r\n" +
                            Application.Current.Resources["codeTypeParamsCheckCharacter"].ToString() + ":" + cm;
                        return res;
                    // Code93, Code128, GS1-128, PDF417 and MicroPDF417 print only their minimum
                    // and maximum lengths on two lines, with no trailing ";". The Code128 append
                    // flag is not shown.
                    case "Code93":
                        res = $"{Application.Current.Resources["codeTypeParamsMinLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_min_len};\r\n" +
                            $"{Application.Current.Resources["codeTypeParamsMaxLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_max_len}";
                        return res;
                    case "Code128":
                        res = $"{Application.Current.Resources["codeTypeParamsMinLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_min_len};\r\n" +
                            $"{Application.Current.Resources["codeTypeParamsMaxLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_max_len}";
                        return res;
                    // Only the GS1 pair is printed here, although the same code type case also
                    // loads the ISBT pair in SetCodeTypeParams.
                    case "GS1-128":
                        res = $"{Application.Current.Resources["codeTypeParamsMinLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_min_len};\r\n" +
                            $"{Application.Current.Resources["codeTypeParamsMaxLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_max_len}";
                        return res;
                    // The EAN/UPC branches print no lengths at all, only yes/no flags, so the
                    // string-typed EAN length limits never reach the summary.
                    case "UPC-A":
                        string upc = this.CODE_RESTRICT_PARAM_RESTRICT_UPCA_PARAM_check_digit_transmit > 0 ? Application.Current.Resources["codeTypeParamsYes"].ToString() : Application.Current.Resources["codeTypeParamsNo"].ToString();
                        res = Application.Current.Resources["codeTypeParamsCheckDigitOutput"].ToString() + ":" + upc;
                        return res;
                    // EAN-13 prints two lines: check digit output, then ISBN conversion, each read
                    // as zero versus nonzero.
                    case "EAN/JAN-13":
                        string ean13 = this.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_check_digit_transmit > 0 ? Application.Current.Resources["codeTypeParamsYes"].ToString() : Application.Current.Resources["codeTypeParamsNo"].ToString();
                        string isbn = this.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_isbn_no > 0 ? Application.Current.Resources["codeTypeParamsYes"].ToString() : Application.Current.Resources["codeTypeParamsNo"].ToString();
                        res = Application.Current.Resources["codeTypeParamsCheckDigitOutput"].ToString() + ":" + ean13 +
                            ";\r\n" + Application.Current.Resources["codeTypeParamsISBN"].ToString() + ":" + isbn;
                        return res;
                    case "EAN/JAN-8":
                        string ean8 = this.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_check_digit_transmit > 0 ? Application.Current.Resources["codeTypeParamsYes"].ToString() : Application.Current.Resources["codeTypeParamsNo"].ToString();
                        res = Application.Current.Resources["codeTypeParamsCheckDigitOutput"].ToString() + ":" + ean8;
                        return res;
                    case "PDF417":
                        res = $"{Application.Current.Resources["codeTypeParamsMinLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_min_len};\r\n" +
                            $"{Application.Current.Resources["codeTypeParamsMaxLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_max_len}";
                        return res;
                    // The MicroPDF417 summary reads the MACROPDF properties, the same pair that
                    // case 'R' fills in SetCodeTypeParams.
                    case "MicroPDF417":
                        res = $"{Application.Current.Resources["codeTypeParamsMinLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_min_len};\r\n" +
                            $"{Application.Current.Resources["codeTypeParamsMaxLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_max_len}";
                        return res;
                    // The QR summary has three lines: minimum length, maximum length and code
                    // size. The append flag is not shown.
                    case "QR code":
                        // Unlike Data Matrix, 0 maps to "General" and 1 to "Smaller". Any other
                        // value prints the literal text "Null" rather than a localized resource.
                        string qrSize = this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize == 0 ? Application.Current.Resources["codeTypeParamsGeneral"].ToString() :
                            (this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize == 1 ? Application.Current.Resources["codeTypeParamsSmaller"].ToString() : "Null");
                        res = $"{Application.Current.Resources["codeTypeParamsMinLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_min_len};\r\n" +
                            $"{Application.Current.Resources["codeTypeParamsMaxLen"].ToString()}:{this.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_max_len}";
                        // The size line is appended after the length lines with its own "\r\n", so
                        // the length lines keep the same layout as the length-only branches above.
                        res += "\r\n" + Application.Current.Resources["codeTypeParamsCodeSize"].ToString() + ":" + qrSize;
                        return res;
                    // Names with no parameter branch, for types listed in the dictionary but
                    // without a summary here, display just their name, so the caller always gets
                    // non-empty text for them.
                    default:
                        return StaticResource.BarCodeType[codeType];
                }
            }
            catch
            {
                // Falls back to object.ToString, which yields the type's full name rather than
                // null, so bindings show something even when resources are unavailable.
                return base.ToString();
            }
        }
        /// <summary>
        /// Splits text into between two and six nearly equal pieces joined by "\r\n", choosing the
        /// piece count from the length. Text of 10 characters or fewer comes back unchanged, and a
        /// null argument throws on the first Length read.
        /// </summary>
        private string MultiLineString(string res)
        {
            // The thresholds are checked from the largest down, so text of 51 characters or more
            // always gets six pieces. For example, 60 characters give six pieces of 10 characters
            // each.
            if (res.Length > 50)
            {
                // Each middle piece starts at k times length over 6 and takes length over 6
                // characters with integer division. The last piece takes whatever remains, so any
                // leftover from the division ends up on the final line.
                res = res.Substring(0, res.Length / 6) + "\r\n" +
                                        res.Substring(res.Length / 6, res.Length / 6) + "\r\n" +
                                        res.Substring(2 * res.Length / 6, res.Length / 6) + "\r\n" +
                                        res.Substring(3 * res.Length / 6, res.Length / 6) + "\r\n" +
                                        res.Substring(4 * res.Length / 6, res.Length / 6) + "\r\n" +
                                        res.Substring(5 * res.Length / 6, res.Length - 5 * res.Length / 6);
            }
            else if (res.Length > 40)
            {
                // The 41 to 50 range gives five pieces. For example, 45 characters give five
                // pieces of 9 characters.
                res = res.Substring(0, res.Length / 5) + "\r\n" +
                                        res.Substring(res.Length / 5, res.Length / 5) + "\r\n" +
                                        res.Substring(2 * res.Length / 5, res.Length / 5) + "\r\n" +
                                        res.Substring(3 * res.Length / 5, res.Length / 5) + "\r\n" +
                                        res.Substring(4 * res.Length / 5, res.Length - 4 * res.Length / 5);
            }
            else if (res.Length > 30)
            {
                // The 31 to 40 range gives four pieces. For example, 40 characters give four
                // pieces of 10 characters.
                res = res.Substring(0, res.Length / 4) + "\r\n" +
                                                  res.Substring(res.Length / 4, res.Length / 4) + "\r\n" +
                                                  res.Substring(2 * res.Length / 4, res.Length / 4) + "\r\n" +
                                                  res.Substring(3 * res.Length / 4, res.Length - 3 * res.Length / 4);
            }
            else if (res.Length > 20)
            {
                // The 21 to 30 range gives three pieces. For example, 25 characters give starts 0,
                // 8 and 16: two pieces of 8 characters, and a last piece of 25 minus 16, which is
                // 9 characters.
                res = res.Substring(0, res.Length / 3) + "\r\n" +
                                                  res.Substring(res.Length / 3, res.Length / 3) + "\r\n" +
                                                  res.Substring(2 * res.Length / 3, res.Length - 2 * res.Length / 3);
            }
            else if (res.Length > 10)
            {
                // The 11 to 20 range gives two halves. For example, 15 characters give 7
                // characters, then the remaining 8.
                res = res.Substring(0, res.Length / 2) + "\r\n" +
                                       res.Substring(res.Length / 2, res.Length - res.Length / 2);
            }
            // The text is returned unmodified when no threshold matched, that is, for 10
            // characters or fewer.
            return res;
        }

        /// <summary>
        /// Changes only the selected symbology, without copying any settings. Use it to choose
        /// which group ToString describes when the parameters were already loaded by the full
        /// constructor or by earlier SetCodeTypeParams calls.
        /// </summary>
        internal void setCodeType(byte codeType)
        {
            // No check is made here. A value missing from StaticResource.BarCodeType is later
            // replaced by 'a' the next time ToString runs.
            this.codeType = codeType;
        }
    }
}
