 /*
  * Holds one set of decoder parameters as typed properties and turns them into delimited command
  * text. Each property carries a numeric JSON name, and Newtonsoft.Json uses that name when the
  * object is serialized. The two ConvertToCommandWordString overloads read the same names by
  * reflection, so each property yields one segment keyed by a two-digit index followed by its JSON
  * name. The JToken overload emits only the properties whose name appears in the given token.
  * GetFromRespondCommandWordString puts a fixed prefix in front of the parameterless conversion,
  * and LearnResultLib pairs a parameter set with an integer id.
  */
 using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// The generic argument passes this class to BaseConfig as its own type, and the ParamsSymbol
    /// and separateString used below are not declared in this class.
    /// </summary>
    [Serializable]
    public class LibConfig : BaseConfig<LibConfig>
    {
        /// <summary>
        /// The tag "L" is handed to the BaseConfig constructor. Any use of it happens there, not in
        /// this class.
        /// </summary>
        public LibConfig() : base("L") { }

        /// <summary>
        /// The PropertyName strings are the keys on the wire: they name the JSON field and also
        /// form part of each command segment. Renaming a C# property changes neither, but editing a
        /// PropertyName changes both. Codes are grouped by symbology starting at 050, 080, 120 and
        /// so on, with gaps between the groups.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "000")]
        [ParamInfo("0", "1", "0", "启用标志")]
        public byte Switch { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "001")]
        [ParamInfo("0", "255", "0", "重试次数")]
        public byte try_num { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "002")]
        [ParamInfo("40", "3000", "270", "曝光时间")]
        public UInt32 expo { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "003")]
        [ParamInfo("1", "112", "3", "增益")]
        public byte gain { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "004")]
        [ParamInfo("0", "255", "240", "灯组控制")]
        public byte light_group { get; set; }

        /// <summary>
        /// Unlike most attributed properties here, codeType passes null for the first two ParamInfo
        /// arguments and gives only the third and fourth.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "005")]
        [ParamInfo(null, null, "119", "码制")]
        public byte codeType { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "006")]
        [ParamInfo("10", "1800", "400", "单帧解码超时时间ms")]
        public UInt32 decTimeout { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "007")]
        [ParamInfo(null, null, "1", "是否支持反色 0正色 1双模")]
        public byte inverse { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "008")]
        [ParamInfo("0", "1", "1", "是否支持镜像")]
        public byte mirror { get; set; }

        /// <summary>
        /// This property is a string, so unlike the numeric ones it can be null. A null value makes
        /// the converters leave this parameter out of the command text.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "009")]
        [ParamInfo(null, null, "00000000", "0不使用/1膨胀/2腐蚀/3中值滤波/4 3x3高斯滤波/5 5x5高斯滤波/6直方图均衡/7自适应二值化")]
        public string image_process { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "050")]
        [ParamInfo(null, null, null, "CodeBar 最小长度")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_min_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "051")]
        [ParamInfo(null, null, null, "CodeBar 最大长度")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "052")]
        [ParamInfo(null, null, null, "CodeBar 校验位传输开关")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "053")]
        [ParamInfo(null, null, null, "CodeBar 开始停止位输出开关")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_start_stop { get; set; }

         

        [Newtonsoft.Json.JsonProperty(PropertyName = "080")]
        [ParamInfo(null, null, null, "Code39最小长度")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_min_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "081")]
        [ParamInfo(null, null, null, "Code39 最大长度")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "082")]
        [ParamInfo(null, null, null, "Code39 校验位传输开关")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "083")]
        [ParamInfo(null, null, null, "Code39 结构链接开关")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_append_enable { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "084")]
        [ParamInfo(null, null, null, "Code39 全ASCII模式开关")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_full_ascii_enabled { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "085")]
        [ParamInfo(null, null, null, "Code39 开始停止位输出开关")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_start_end_char { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "086")]
        [ParamInfo(null, null, null, "Code39 Base32编码开关")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_base32_enable { get; set; }

        /// <summary>
        /// From here on, properties carry only a JsonProperty name and no ParamInfo, but they are
        /// still emitted by both converters, which look only at JsonProperty.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "120")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_min_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "121")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "122")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "150")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_min_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "151")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "180")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_min_len { get; set; }

        /// <summary>
        /// The maximum is Int32 while the minimum is byte. Values are written with their decimal
        /// ToString text, so the width changes only the accepted range, not the format: 300 is
        /// written as "300" in either case.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "181")]
        public Int32 CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "182")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_appendEnable { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "200")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_min_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "201")]
        public Int32 CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "220")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_min_len { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "221")]
        public Int32 CODE_RESTRICT_PARAM_RESTRICT_ISBT_128_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "240")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_UPCA_PARAM_check_digit_transmit { get; set; }

        /// <summary>
        /// The EAN lengths are strings, so on a freshly built object they stay null. Until they are
        /// set, both converters skip them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "250")]
        public string CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_min_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "251")]
        public string CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "252")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_check_digit_transmit { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "253")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_isbn_no { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "254")]
        public string CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_min_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "255")]
        public string CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "256")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_check_digit_transmit { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "280")]
        public UInt16 CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_min_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "281")]
        public UInt16 CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "300")]
        public UInt16 CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_min_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "301")]
        public UInt16 CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "320")]
        public UInt16 CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_min_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "321")]
        public UInt16 CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_max_len { get; set; }

        /// <summary>
        /// This property is a string like the EAN lengths, so a null or empty value follows the
        /// string rules in the converters.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "322")]
        public string CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_appendEnable { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "323")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "350")]
        public UInt16 CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_min_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "351")]
        public UInt16 CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_max_len { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "352")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "353")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_dpm_search { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "354")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_append_enable { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "355")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_minModuleCnt { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "356")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_maxModuleCnt { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "357")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_lowContrastEnable { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "358")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectangleEnable { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "359")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_roiSearchEnable { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "360")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_edgeThres { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "361")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectFixedEnable { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "362")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectType { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "363")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_nonEll { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "364")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_direction { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "365")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMin { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "366")]
        public byte CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_ppmMax { get; set; }



        /// <summary>
        /// Builds the reply text: the parameterless conversion result with "CFSAXXX|" in front.
        /// </summary>
        public string GetFromRespondCommandWordString()
        {
            StringBuilder commandParamBuilder = new StringBuilder(10000);
            // If this returns null, StringBuilder.Append adds nothing, so the method then returns
            // just the bare prefix.
            var paramString = ConvertToCommandWordString();
            commandParamBuilder.Append(paramString);
            // Inserting at position 0 after appending puts the prefix before the parameter list.
            commandParamBuilder.Insert(0, "CFSAXXX|");
            return commandParamBuilder.ToString();
        }



        /// <summary>
        /// 转换为命令字符串
        /// </summary>
        /// <returns></returns>
        public string ConvertToCommandWordString(int index)
        {
            // Any exception from reflection, formatting or the final Remove is swallowed and
            // turned into a null result, so callers must check for null.
            try
            {
                var commandParamBuilder = new StringBuilder();
                // GetProperties also returns public properties inherited from BaseConfig, and any
                // of them with a JsonProperty attribute are emitted too. The segment order follows
                // reflection order, which .NET does not guarantee to be declaration order.
                var jsonInfo = typeof(LibConfig).GetProperties();
                for (var i = 0; i < jsonInfo.Length; i++)
                {
                    //获取属性的JsonProperty属性
                    var customer = jsonInfo[i].GetCustomAttributes(typeof(Newtonsoft.Json.JsonPropertyAttribute), false).FirstOrDefault();

                    // Properties without a JsonProperty name have no key, so they produce no
                    // segment.
                    if (customer == null) continue;

                    //获取属性值
                    object objVal = jsonInfo[i].GetValue(this, null);
                    // Only the string-typed properties can be null here. Byte and integer values
                    // are boxed and always present, so they are always emitted.
                    if (objVal == null) continue;
                    commandParamBuilder.Append(ParamsSymbol);
                    commandParamBuilder.Append(separateString);
                    // "00" pads to at least two digits: 5 becomes "05" and 12 stays "12". 100
                    // becomes "100", which widens the key instead of truncating it.
                    commandParamBuilder.Append(index.ToString("00"));
                    commandParamBuilder.Append((customer as Newtonsoft.Json.JsonPropertyAttribute).PropertyName);
                    commandParamBuilder.Append(separateString);
                    commandParamBuilder.Append(objVal);
                    commandParamBuilder.Append(separateString);

                }
                // Drops the final character, which is the trailing separator. If no segment was
                // appended, the length is 0 and Remove throws, so the catch returns null.
                commandParamBuilder.Remove(commandParamBuilder.Length - 1, 1);

                return commandParamBuilder.ToString();
            }
            catch { return null; }
        }
        /// <summary>
        /// Works like the single-argument overload, except that a property is emitted only if the
        /// token has a member named by its JSON name. An empty string value is written as the
        /// marker "[*空*]" instead of nothing.
        /// </summary>
        public string ConvertToCommandWordString(int index, JToken JToken)
        {
            // A null token makes the lookup below throw, and this catch then returns null for the
            // whole conversion.
            try
            {
                var commandParamBuilder = new StringBuilder();
                var jsonInfo = typeof(LibConfig).GetProperties();
                for (var i = 0; i < jsonInfo.Length; i++)
                {
                    //获取属性的JsonProperty属性
                    var customer = jsonInfo[i].GetCustomAttributes(typeof(Newtonsoft.Json.JsonPropertyAttribute), false).FirstOrDefault();

                    if (customer == null) continue;

                    //获取属性值
                    object objVal = jsonInfo[i].GetValue(this, null);
                    if (objVal == null) continue;


                    // The token's value is used only as a presence test. The text that gets
                    // written still comes from this object's property, not from the token.
                    var newV = JToken[(customer as Newtonsoft.Json.JsonPropertyAttribute).PropertyName];
                    // A missing key yields null here, so parameters the token does not mention are
                    // left out. A token with no matching keys therefore leads to the empty-builder
                    // case and a null result.
                    if (newV == null) continue;

                    commandParamBuilder.Append(ParamsSymbol);
                    commandParamBuilder.Append(separateString);
                    commandParamBuilder.Append(index.ToString("00"));
                    commandParamBuilder.Append((customer as Newtonsoft.Json.JsonPropertyAttribute).PropertyName);
                    commandParamBuilder.Append(separateString);
                    // An empty string would otherwise leave nothing between two separators, so the
                    // marker makes the value visible in the text.
                    if(objVal.ToString()=="")
                        commandParamBuilder.Append("[*空*]");
                    else
                        commandParamBuilder.Append(objVal);
                    commandParamBuilder.Append(separateString);

                }
                // As in the other overload, this strips the trailing separator and throws, giving
                // null, when nothing was appended.
                commandParamBuilder.Remove(commandParamBuilder.Length - 1, 1);

                return commandParamBuilder.ToString();
            }
            catch { return null; }
        }
    }
    /// <summary>
    /// Couples one LibConfig with an integer id. The class adds no behaviour of its own, only the
    /// two properties.
    /// </summary>
    public class LearnResultLib
    {
        public int id { get; set; }
        /// <summary>
        /// Holds a reference to the parameter set; nothing in this class creates or checks it, so
        /// it can be null.
        /// </summary>
        public LibConfig data { get; set; }

    }
}
