/*
 * Models a device's multi-barcode protocol configuration as six arrays of parameter records, and
 * converts it between an object tree and a flat command-word string. Each field is addressed by a
 * nine-character code made of the array's JSON name, a three-digit element index and the field's
 * JSON name, so "001002003" means OptDelayTime in element 2 of outputParam_extOptParams.
 * ConvertFromCommandWordString reads pairs of code and value tokens into the arrays and grows them
 * as needed. The writer methods walk the same properties by reflection and emit one of four
 * things: all set fields, only fields also present in a JToken, only fields that differ from
 * another config, or bare codes for a query. JSON conversion is left to BaseConfig, and the record
 * classes below supply the field codes through their JsonProperty names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// 载荷配置的总配置 协议文件
    /// </summary>
    [Serializable]
    public class MultiConfig : BaseConfig<MultiConfig>
    {
        /// <summary>
        /// Passes "M" to BaseConfig, as every record class in this document does; the six arrays
        /// start null until assigned or created by ConvertFromCommandWordString.
        /// </summary>
        public MultiConfig() : base("M") { }

        /// <summary>
        /// 外部输入参数 数组
        /// </summary> 
        [JsonProperty(PropertyName = (string)"000")]
        [ParamInfo(desc: "外部输入参数")]
        public INPUT_PARAM_EXT_INPUT_PARAM[] inputParam_extInputParams { get; set; }

        /// <summary>
        /// 外部输出参数 数组
        /// </summary> 
        [JsonProperty(PropertyName = (string)"001")]
        [ParamInfo(desc: "外部输出参数")]
        public OUTPUT_PARAM2_EXT_OPT_PARAM[] outputParam_extOptParams { get; set; }

        /// <summary>
        /// 前后缀设置器 数组
        /// </summary> 
        [JsonProperty(PropertyName = (string)"002")]
        [ParamInfo(desc: "前后缀设置")]
        public DataFormatter_PRE_SUF_PARAM[] dataFormatter_preSufParams { get; set; }

        /// <summary>
        /// 数据字段输出组合 数组
        /// </summary> 
        [JsonProperty(PropertyName = (string)"003")]
        [ParamInfo(desc: "数据字段输出组合")]
        public DataFormatter_OutData_FMT[] dataFormatter_outDataFMTs { get; set; }

        /// <summary>
        /// 多条码规则 数组
        /// </summary> 
        [JsonProperty(PropertyName = (string)"004")]
        [ParamInfo(desc: "多条码规则")]
        public Multi_BarCodeRule_MULTI_DEC_RULE1[] multiBarCodeRule_multiDecRule1s { get; set; }

        /// <summary>
        /// 数据格式编辑 数组
        /// </summary> 
        [JsonProperty(PropertyName = (string)"005")]
        [ParamInfo(desc: "数据格式编辑")]
        public DataEdit_DataEdit_Detail[] dataEdit_dataEditDetails { get; set; }


        /// <summary>
        /// 将协议的命令字符串转为Model内容
        /// </summary>
        /// <param name="str">协议中的参数字符串</param>
        /// <returns>转换是否成功</returns>
        public override bool ConvertFromCommandWordString(string str, int skipNum = 0)
        {
            // An exception makes the method return false. Causes include a code token shorter than
            // nine characters, a non-numeric index, or a value Convert.ChangeType cannot turn into
            // the field's type. Fields already assigned from earlier pairs keep their new values.
            try
            {
                // A code's first part can match only public properties that carry a JsonProperty
                // name; all other properties are ignored by the lookup below.
                PropertyInfo[] properties = typeof(MultiConfig).GetProperties();

                // The matched array property, the matched element field and the element index are
                // carried from a code token to the value token that follows it.
                PropertyInfo PPPPaarray = null;
                PropertyInfo PPPPClassproperty = null;
                // -1 means no index has been parsed yet; the value branch requires an index of
                // zero or more.
                int arrayIndex = -1;


                // Tokens are split on the '|' character, and the first skipNum tokens are dropped
                // before pairing.
                string[] strarray = str.Split('|');
                // At least two tokens must remain after skipping. For example, skipNum 2 with four
                // tokens leaves two and continues, while three tokens returns false.
                if (strarray.Length - skipNum < 2)
                    return false;
                string[] realParaStr = strarray.Skip(skipNum).ToArray();
                // The ParamsSymbol token must appear at least once; otherwise nothing is parsed
                // and false is returned.
                if (realParaStr.ToList().Find(x => x == ParamsSymbol) == null)
                    return false;

                // codeFirst alternates between expecting a field code and expecting its value.
                // ParamsSymbol tokens are skipped without flipping it, so in "ParamsSymbol, code,
                // value, ParamsSymbol, code, value" each code is paired with the token right after
                // it.
                bool codeFirst = true;
                // Set only between a code that resolved and its value, so a value that follows an
                // unknown code is consumed but not applied.
                bool modifyFlag = false;
                for (int i =0; i < realParaStr.Length; ++i)
                {
                    if (realParaStr[i] == ParamsSymbol)
                        continue;

                    if (codeFirst)
                    {
                        // Characters 0-2 are the array's JSON name, 3-5 the decimal element index,
                        // and 6-8 the field's JSON name; anything past character 8 is ignored. For
                        // "004001005", array "004" is multiBarCodeRule_multiDecRule1s, the index
                        // is 1, and field "005" is match_str.
                        string pro1 = realParaStr[i].Substring(0, 3);
                        // int.Parse turns "012" into 12; "-01" parses to -1, which leaves
                        // arrayIndex negative, so the value branch skips that pair.
                        int pro1Index = int.Parse(realParaStr[i].Substring(3, 3));
                        string pro2 = realParaStr[i].Substring(6, 3);

                        // Finds the array property whose JsonProperty name equals the code's first
                        // three characters; a null result means the array code is unknown.
                        var PPPPClassarray = properties.ToList().Find(x => {

                            return (x.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() != null && 
                            (x.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute).PropertyName == pro1);
                        }

                            );
                        if (PPPPClassarray == null)
                        {
                            // Flipping codeFirst and continuing skips the flip at the end of the
                            // loop, but still moves into value mode. The next token is therefore
                            // read as this code's value and dropped, because modifyFlag is still
                            // false.
                            codeFirst = !codeFirst;
                            continue;
                        }
                        // The six JSON-named properties declared here are arrays, so
                        // GetElementType yields the record class, whose own JsonProperty names are
                        // searched for the field code.
                        PropertyInfo[] ppproperties = PPPPClassarray.PropertyType.GetElementType().GetProperties();
                        var ppProp = ppproperties.ToList().Find(x => {

                            return (x.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() != null &&
                            (x.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute).PropertyName == pro2);
                            }
                        );
                        // The same skip happens when the field code is not in the record. For
                        // example, codes "013" to "015" in the multi-barcode rule have no field,
                        // since its codes jump from "012" to "016".
                        if (ppProp == null)
                        {
                            codeFirst = !codeFirst;
                            continue;
                        }
                        // The target is stored only after both lookups succeed, so the next value
                        // token writes to exactly this array, field and index.
                        PPPPaarray = PPPPClassarray;
                        PPPPClassproperty = ppProp;
                        arrayIndex = pro1Index;
                        modifyFlag = true;
                    }
                    else
                    {
                        // The value token is applied only when the preceding code resolved; arrays
                        // are created or grown below so that arrayIndex always fits.
                        if (modifyFlag
                            && PPPPaarray != null
                            && PPPPClassproperty != null
                            && arrayIndex >= 0)
                        {
                            object tt1 = PPPPaarray.GetValue(this);
                            if (tt1 == null)
                            {
                                // With no array yet, one of length arrayIndex + 1 is created.
                                // Index 3 gives four slots: only slot 3 gets a record and slots
                                // 0-2 stay null.
                                object vv = Array.CreateInstance(PPPPaarray.PropertyType.GetElementType(), arrayIndex + 1);

                                // A freshly created array of a reference element type holds only
                                // nulls, so this check always creates the record here.
                                if ((vv as IList)[arrayIndex] == null)
                                    (vv as IList)[arrayIndex] = Activator.CreateInstance(PPPPaarray.PropertyType.GetElementType());
                                // Convert.ChangeType parses the text into the field's type. "300"
                                // for a byte field throws OverflowException, and the method
                                // returns false.
                                PPPPClassproperty.SetValue((vv as IList)[arrayIndex], Convert.ChangeType(realParaStr[i], PPPPClassproperty.PropertyType));
                                PPPPaarray.SetValue(this, vv);
                            }
                            else
                            {
                                // If the existing array is too short for the index, it is replaced
                                // by a longer one; arrays that are long enough are handled in the
                                // else branch.
                                if ((tt1 as IList).Count < (arrayIndex + 1))
                                {
                                    object vv = Array.CreateInstance(PPPPaarray.PropertyType.GetElementType(), arrayIndex + 1);

                                    if ((vv as IList)[arrayIndex] == null)
                                        (vv as IList)[arrayIndex] = Activator.CreateInstance(PPPPaarray.PropertyType.GetElementType());
                                    PPPPClassproperty.SetValue((vv as IList)[arrayIndex], Convert.ChangeType(realParaStr[i], PPPPClassproperty.PropertyType));
                                    
                                    // Copying after the new slot is set is sound because the copy
                                    // covers only indices below the old length, and arrayIndex is
                                    // at least that length. For old length 2 and index 4, slots
                                    // 0-1 are copied, 2-3 stay null and 4 holds the new record;
                                    // the copied slots refer to the same record objects as before.
                                    Array.Copy(tt1 as Array, vv as Array, (tt1 as IList).Count);

                                    PPPPaarray.SetValue(this, vv);
                                }
                                else
                                {
                                    // When the array is long enough, an empty slot gets a new
                                    // record; otherwise the field is updated on the existing
                                    // record in place.
                                    if ((tt1 as IList)[arrayIndex] == null)
                                    {
                                        (tt1 as IList)[arrayIndex] = Activator.CreateInstance(PPPPaarray.PropertyType.GetElementType());

                                        PPPPClassproperty.SetValue((tt1 as IList)[arrayIndex], Convert.ChangeType(realParaStr[i], PPPPClassproperty.PropertyType));
                                    }
                                    else
                                    {
                                        PPPPClassproperty.SetValue((tt1 as IList)[arrayIndex], Convert.ChangeType(realParaStr[i], PPPPClassproperty.PropertyType));
                                    }

                                    // Reassigns the same array instance, whose element was already
                                    // changed in place.
                                    PPPPaarray.SetValue(this, tt1);
                                }
                            }
                        }
                        // Cleared after every value token so that an earlier target can never
                        // apply to a later value.
                        modifyFlag = false;
                    }
                    codeFirst = !codeFirst;
                }
                // Returns true even when every code was unknown and skipped, as long as the
                // ParamsSymbol check passed and nothing threw.
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// 将JSON 字符串转为 Model
        /// </summary>
        /// <param name="jasonStr">协议的json字符串</param>
        /// <returns>是否成功</returns>
        public override bool ConvertFromJason(string jasonStr)
        {
            // JSON parsing is handled entirely by BaseConfig.
            return base.ConvertFromJason(jasonStr);
        }

        /// <summary>
        /// Writes every set field as a group of ParamsSymbol, separator, code, separator, value and
        /// separator. Arrays and each record's properties are taken in reflection order. Null array
        /// properties, null elements and null field values are skipped.
        /// </summary>
        public override string ConvertToCommandWordString()
        {
            try
            {
                StringBuilder retStr = new StringBuilder();

                PropertyInfo[] properties = typeof(MultiConfig).GetProperties();

                for (int i = 0; i < properties.Length; ++i)
                {

                    object parClass1 = properties[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).
                        FirstOrDefault();
                    // Arrays of reference-type records convert to IEnumerable<object> through
                    // array covariance; a null array gives null and is skipped.
                    IEnumerable<object> parClassArray1 = properties[i].GetValue(this) as IEnumerable<object>;

                    if (parClass1 == null || parClassArray1 == null)
                        continue;

                    // j counts null elements too, so each record keeps its real array position in
                    // the written index.
                    for (int j = 0; j < parClassArray1.Count(); ++j)
                    {
                        if (parClassArray1.ToArray()[j] == null)
                            continue;
                        // properties2 also lists properties inherited from BaseConfig; only those
                        // with a JsonProperty name are written.
                        PropertyInfo[] properties2 = parClassArray1.ToArray()[j].GetType().GetProperties();

                        if (properties2 == null)
                            continue;
                        for (int k = 0; k < properties2.Length; ++k)
                        {
                            object parClass2 = properties2[k].GetCustomAttributes(typeof(JsonPropertyAttribute), false).
                        FirstOrDefault();
                            if (parClass2 == null)
                                continue;

                            // Numeric fields are boxed value types and never null, so each of them
                            // is written; only a null string is left out.
                            var para2Value = properties2[k].GetValue(parClassArray1.ToArray()[j]);

                            if (parClass1 != null && parClassArray1 != null && parClass2 != null && para2Value != null)
                            {
                                retStr.Append(ParamsSymbol);
                                retStr.Append(separateString);

                                retStr.Append((parClass1 as JsonPropertyAttribute).PropertyName);
                                // Pads the index to three digits, for example 7 becomes "007". The
                                // reader parses exactly three digits, so indices must stay below
                                // 1000 to read back.
                                retStr.Append(j.ToString("000"));
                                retStr.Append((parClass2 as JsonPropertyAttribute).PropertyName);
                                retStr.Append(separateString);
                                // An empty string is written as a single NUL character, so the
                                // value token is never empty.
                                if (para2Value.ToString() == "")
                                    retStr.Append('\0');
                                else
                                    retStr.Append(para2Value.ToString());
                                retStr.Append(separateString);
                            }
                        }
                    }
                }

                // Drops the last character appended, which is the trailing separator. When nothing
                // was appended, Remove throws on the empty builder and the method returns null.
                retStr.Remove(retStr.Length - 1, 1);
                return retStr.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Produces the same layout as the parameterless overload, limited to fields that also
        /// exist in the given token. The token's entry named by the array code must be a JArray
        /// with an element at j, and that element must have the field's code as a key. Values are
        /// still taken from this model, not from the token.
        /// </summary>
        public override string ConvertToCommandWordString(JToken JToken)
        {
            try
            {
                StringBuilder retStr = new StringBuilder();

                PropertyInfo[] properties = typeof(MultiConfig).GetProperties();

                for (int i = 0; i < properties.Length; ++i)
                {

                    object parClass1 = properties[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).
                        FirstOrDefault();
                    IEnumerable<object> parClassArray1 = properties[i].GetValue(this) as IEnumerable<object>;

                    if (parClass1 == null || parClassArray1 == null)
                        continue;

                    for (int j = 0; j < parClassArray1.Count(); ++j)
                    {
                        PropertyInfo[] properties2 = parClassArray1.ToArray()[j].GetType().GetProperties();

                        if (properties2 == null)
                            continue;
                        for (int k = 0; k < properties2.Length; ++k)
                        {
                            object parClass2 = properties2[k].GetCustomAttributes(typeof(JsonPropertyAttribute), false).
                        FirstOrDefault();
                            if (parClass2 == null)
                                continue;

                            var para2Value = properties2[k].GetValue(parClassArray1.ToArray()[j]);

                            if (parClass1 != null && parClassArray1 != null && parClass2 != null && para2Value != null)
                            {
                                // The token is looked up by the same JsonProperty name that forms
                                // the code's first part, for example JToken["001"] for the output
                                // parameters.
                                JArray JArray1 = JToken[(parClass1 as JsonPropertyAttribute).PropertyName] as JArray;
                                if (JArray1 == null || j >= JArray1.Count)
                                    continue;
                                JToken JToken2 = JArray1[j][(parClass2 as JsonPropertyAttribute).PropertyName];
                                if (JToken2 == null)
                                    continue;

                                retStr.Append(ParamsSymbol);
                                retStr.Append(separateString);

                                retStr.Append((parClass1 as JsonPropertyAttribute).PropertyName);
                                retStr.Append(j.ToString("000"));
                                retStr.Append((parClass2 as JsonPropertyAttribute).PropertyName);
                                retStr.Append(separateString);
                                // In this overload an empty string becomes the visible "[*空*]"
                                // marker instead of NUL.
                                if (para2Value.ToString() == "")
                                    retStr.Append("[*空*]");
                                else
                                    retStr.Append(para2Value.ToString());
                                retStr.Append(separateString);
                            }
                        }
                    }
                }

                // The same trailing-separator trim applies, and an empty result again ends in the
                // catch and returns null.
                retStr.Remove(retStr.Length - 1, 1);
                return retStr.ToString();
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// 将Model内容转为JSON
        /// </summary>
        /// <returns>转换之后的字符串</returns>
        public override string ConvertToJason()
        {
            // JSON output is produced entirely by BaseConfig.
            return base.ConvertToJason();
        }

        /// <summary>
        /// 对比结果转为协议的命令字符串
        /// </summary>
        /// <param name="compare1">对比的配置</param>
        /// <returns>转换之后的命令字符串</returns>
        public override string GetCompareCommandWordString(MultiConfig compare1)
        {
            // Emits only fields whose values differ between this config and compare1, and writes
            // this config's value for each.
            try
            {
                StringBuilder retStr = new StringBuilder();

                PropertyInfo[] properties = typeof(MultiConfig).GetProperties();

                for (int i = 0; i < properties.Length; ++i)
                {

                    object parClass1 = properties[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).
                        FirstOrDefault();
                    IEnumerable<object> parClassArray1 = properties[i].GetValue(this) as IEnumerable<object>;
                    // compare1's array for the same property; if either side's array is null, the
                    // whole property is skipped.
                    IEnumerable<object> parClassArray2 = properties[i].GetValue(compare1) as IEnumerable<object>;

                    if (parClass1 == null || parClassArray1 == null || parClassArray2 == null)
                        continue;

                    for (int j = 0; j < parClassArray1.Count(); ++j)
                    {
                        PropertyInfo[] properties2 = parClassArray1.ToArray()[j].GetType().GetProperties();

                        if (properties2 == null)
                            continue;
                        for (int k = 0; k < properties2.Length; ++k)
                        {
                            object parClass2 = properties2[k].GetCustomAttributes(typeof(JsonPropertyAttribute), false).
                        FirstOrDefault();
                            if (parClass2 == null)
                                continue;

                            var para2Value = properties2[k].GetValue(parClassArray1.ToArray()[j]);
                            // Reads compare1's element at the same position using the PropertyInfo
                            // from this element's type. Positions past compare1's length give null
                            // and are not emitted, so extra elements in this config never appear.
                            var para2Value2 = j < parClassArray2.Count() ? properties2[k].GetValue(parClassArray2.ToArray()[j]) : null;

                            // Equals compares boxed values by value. OptDelayTime 100 here and 0
                            // in compare1 at index 0 emits code "001000003" with value "100";
                            // equal values, or a null on either side, are skipped.
                            if (parClass1 != null && parClassArray1 != null && parClassArray2 != null
                                && para2Value != null && para2Value2 != null && !para2Value.Equals(para2Value2))
                            {
                                retStr.Append(ParamsSymbol);
                                retStr.Append(separateString);

                                retStr.Append((parClass1 as JsonPropertyAttribute).PropertyName);
                                retStr.Append(j.ToString("000"));
                                retStr.Append((parClass2 as JsonPropertyAttribute).PropertyName);
                                retStr.Append(separateString);
                                if (para2Value.ToString() == "")
                                    retStr.Append('\0');
                                else
                                    retStr.Append(para2Value.ToString());
                                retStr.Append(separateString);
                            }
                        }
                    }
                }

                retStr.Remove(retStr.Length - 1, 1);
                return retStr.ToString();
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// 产生查询协议的命令字符串
        /// </summary>
        /// <returns>查询的命令字符串</returns>
        public override string GetInquireCommandWordString()
        {
            // Builds a query that lists field codes without values, one for every field that
            // currently has a non-null value, so the record arrays act as a template of what to
            // ask for.
            try
            {
                StringBuilder retStr = new StringBuilder();

                PropertyInfo[] properties = typeof(MultiConfig).GetProperties();

                for (int i = 0; i < properties.Length; ++i)
                {

                    object parClass1 = properties[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).
                        FirstOrDefault();
                    IEnumerable<object> parClassArray1 = properties[i].GetValue(this) as IEnumerable<object>;

                    if (parClass1 == null || parClassArray1 == null)
                        continue;

                    for (int j = 0; j < parClassArray1.Count(); ++j)
                    {
                        PropertyInfo[] properties2 = parClassArray1.ToArray()[j].GetType().GetProperties();

                        if (properties2 == null)
                            continue;
                        for (int k = 0; k < properties2.Length; ++k)
                        {
                            object parClass2 = properties2[k].GetCustomAttributes(typeof(JsonPropertyAttribute), false).
                        FirstOrDefault();
                            if (parClass2 == null)
                                continue;

                            var para2Value = properties2[k].GetValue(parClassArray1.ToArray()[j]);

                            if (parClass1 != null && parClassArray1 != null && parClass2!= null
                                && para2Value != null)
                            {
                                retStr.Append(ParamsSymbol);
                                retStr.Append(separateString);

                                retStr.Append((parClass1 as JsonPropertyAttribute).PropertyName);
                                retStr.Append(j.ToString("000"));
                                retStr.Append((parClass2 as JsonPropertyAttribute).PropertyName);
                                // Each group is ParamsSymbol, separator, code and separator; the
                                // trim after the loops removes the final separator.
                                retStr.Append(separateString);
                            }
                        }
                    }
                }

                retStr.Remove(retStr.Length - 1, 1);
                return retStr.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// 外部输入参数
    /// </summary>
    [Serializable]
    public class INPUT_PARAM_EXT_INPUT_PARAM : BaseConfig<MultiConfig>//协议参数外部输入参数
    {
        /// <summary>
        /// Record type of array "000". Its single field has code "000" in characters 6-8, so
        /// "000002000" addresses extInputEnable of element 2.
        /// </summary>
        public INPUT_PARAM_EXT_INPUT_PARAM() : base("M") { }

        /// <summary>
        /// 输入开关：0：禁用  1：启用
        /// </summary>
        [JsonProperty(PropertyName = (string)"000")]
        [ParamInfo("0", "1", "1", "输入开关")]
        public byte extInputEnable { get; set; }
    }

    /// <summary>
    /// 外部输出参数
    /// </summary>
    [Serializable]
    public class OUTPUT_PARAM2_EXT_OPT_PARAM : BaseConfig<MultiConfig>//协议参数外部输出参数
    {
        /// <summary>
        /// Record type of array "001". ChangeType is bounded by the field types, not by ParamInfo:
        /// OptRestoreCase accepts 0-65535, and OptDelayTime and OptTimeout accept any UInt32.
        /// </summary>
        public OUTPUT_PARAM2_EXT_OPT_PARAM() : base("M") { }

        /// <summary>
        /// 输出模式：0：自动   1：手动拉动 
        /// </summary>
        [JsonProperty(PropertyName = (string)"000")]
        [ParamInfo("0", "1", "1", "输出模式 0自动/1手动", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public byte OptMode { get; set; }


        /// <summary>
        /// 输出动作条件：0：不使用   1：读码成功   2：读码错误  3：对比失败 4:IN1 5：IN2  6：串口命令
        /// </summary>
        [JsonProperty(PropertyName = (string)"001")]
        [ParamInfo(defaultV: "1 2 0", desc: "输出动作条件 0不使用/1读成功 /2读错误 /3对比失败 /4IN1 /5IN2 /6串口命令")]
        public byte OptActCase { get; set; }

        /// <summary>
        /// 输出恢复条件
        /// </summary>
        [JsonProperty(PropertyName = (string)"002")]
        [ParamInfo(defaultV: "2 1 4", desc: "0禁用 /1读码成功 /2读码失败 /3IN1 /4IN2 /6IN1orIN2 /7串口命令 /8复位开关")]
        public UInt16 OptRestoreCase { get; set; }

        /// <summary>
        /// 输出延迟时间 ms  (0-5000)
        /// </summary>
        [JsonProperty(PropertyName = (string)"003")]
        [ParamInfo(minV: "0", maxV: "5000", defaultV: "0", desc: "输出延迟时间ms")]
        public UInt32 OptDelayTime { get; set; }

        /// <summary>
        /// 输出持续时间  ms  (0-1800000)
        /// </summary>
        [JsonProperty(PropertyName = (string)"004")]
        [ParamInfo(minV: "0", maxV: "1800000", defaultV: "5000", desc: "输出持续时间ms")]
        public UInt32 OptTimeout { get; set; }

        /// <summary>
        /// Field code "005"; like every string field, it is left out of written command strings
        /// while it is null.
        /// </summary>
        [JsonProperty(PropertyName = (string)"005")]
        [ParamInfo(desc: "输出指令动作字符串",defaultV: "OUT1 OUT2 OUT3")]
        public string outActionCmd { get; set; }

        /// <summary>
        /// Field code "006". An empty string is written as NUL by the plain and compare writers,
        /// and as "[*空*]" by the JToken writer.
        /// </summary>
        [JsonProperty(PropertyName = (string)"006")]
        [ParamInfo(desc: "输出指令恢复字符串", defaultV: "RESET1 RESET2 RESET3")]
        public string outRestoreCmd { get; set; }
    }

    /// <summary>
    /// 前后缀
    /// </summary>
    [Serializable]
    public class DataFormatter_PRE_SUF_PARAM : BaseConfig<MultiConfig>   //协议参数前后缀设置
    {
        /// <summary>
        /// Record type of array "002". A smboslog value token above 255 fails parsing because the
        /// field is a byte, while prefix and suffix take the token text unchanged.
        /// </summary>
        public DataFormatter_PRE_SUF_PARAM() : base("M") { }

        /// <summary>
        /// 码制
        /// </summary>
        [ParamInfo(defaultV: "0", desc: "码制")]
        [JsonProperty(PropertyName = (string)"000")]
        public byte smboslog { get; set; }

        /// <summary>
        /// 前缀
        /// </summary>
        [JsonProperty(PropertyName = (string)"001")]
        [ParamInfo(minV: "0位字符串", maxV: "0~16位字符串", desc: "前缀")]
        public string prefix { get; set; }

        /// <summary>
        /// 后缀
        /// </summary>
        [JsonProperty(PropertyName = (string)"002")]
        [ParamInfo(minV: "0位字符串", maxV: "0~16位字符串", desc: "后缀")]
        public string suffix { get; set; }
    }

    /// <summary>
    /// 数据字段输出组合
    /// </summary>
    [Serializable]
    public class DataFormatter_OutData_FMT : BaseConfig<MultiConfig>   //协议参数数据字段输出组合
    {
        /// <summary>
        /// Record type of array "003". The parser builds records through this parameterless
        /// constructor via Activator.CreateInstance.
        /// </summary>
        public DataFormatter_OutData_FMT() : base("M") { }

        /// <summary>
        /// Fills both fields at once; there is no range check here against the 0-15 range noted for
        /// prior.
        /// </summary>
        public DataFormatter_OutData_FMT(byte enable, byte prior) : base("M")
        {
            this.Enable = enable;
            this.prior = prior;
        }

        /// <summary>
        /// 输出开关
        /// </summary>
        [JsonProperty(PropertyName = (string)"000")]
        [ParamInfo(minV: "0", maxV: "1", desc: "输出开关")]
        public byte Enable { get; set; }

        /// <summary>
        /// 输出优先级 数组下标
        /// </summary>
        [JsonProperty(PropertyName = (string)"001")]
        [ParamInfo(minV: "0", maxV: "15", desc: "输出优先级 ,数组下标0前缀/1条码数据/2条码类型/3AIMID/4解码时间/5条码数据长度/6坐标/7后缀")]
        public byte prior { get; set; }
    }

    /// <summary>
    /// 多条码规则
    /// </summary>
    [Serializable]
    public class Multi_BarCodeRule_MULTI_DEC_RULE1 : BaseConfig<MultiConfig> //协议参数多条码规则
    {
        /// <summary>
        /// Record type of array "004". Field codes run 000-012 and then 016-017, and the parser
        /// drops values for any code with no matching field.
        /// </summary>
        public Multi_BarCodeRule_MULTI_DEC_RULE1() : base("M") { }

        /// <summary>
        /// 码制匹配开关
        /// </summary>
        [JsonProperty(PropertyName = (string)"000")]
        [ParamInfo(minV: "0", maxV: "1", defaultV: "0", desc: "码制匹配开关")]
        public byte smb_on { get; set; }

        /// <summary>
        /// 匹配码制
        /// </summary>
        [ParamInfo(defaultV: "0", desc: "匹配码制")]
        [JsonProperty(PropertyName = (string)"001")]
        public byte smboslogy { get; set; }

        /// <summary>
        /// 长度匹配开关
        /// </summary>
        [JsonProperty(PropertyName = (string)"002")]
        [ParamInfo(minV: "0", maxV: "1", defaultV: "0", desc: "长度匹配开关")]
        public byte len_on { get; set; }

        /// <summary>
        /// 匹配长度
        /// </summary>
        [JsonProperty(PropertyName = (string)"003")]
        [ParamInfo(minV: "0", maxV: "9999", defaultV: "0", desc: "匹配长度")]
        public UInt32 length { get; set; }

        /// <summary>
        /// 字符串匹配开关
        /// </summary>
        [JsonProperty(PropertyName = (string)"004")]
        [ParamInfo(minV: "0", maxV: "1", defaultV: "0", desc: "字符串匹配开关")]
        public byte str_on { get; set; }

        /// <summary>
        /// 匹配字符串
        /// </summary>
        [JsonProperty(PropertyName = (string)"005")]
        [ParamInfo(minV: "0位字符串", maxV: "64位字符串", desc: "匹配字符串")]
        public string match_str { get; set; }

        /// <summary>
        /// 条码位置匹配开关
        /// </summary>
        [JsonProperty(PropertyName = (string)"006")]
        [ParamInfo(minV: "0", maxV: "1", defaultV: "0", desc: "条码位置匹配开关")]
        public byte pos_on { get; set; }

        /// <summary>
        /// 匹配区域 左边界
        /// </summary>
        [JsonProperty(PropertyName = (string)"007")]
        [ParamInfo(defaultV: "0", desc: "匹配区域 左边界")]
        public UInt16 pos_x_start { get; set; }

        /// <summary>
        /// 匹配区域 右边界
        /// </summary>
        [JsonProperty(PropertyName = (string)"008")]
        [ParamInfo(defaultV: "0", desc: "匹配区域 右边界")]
        public UInt16 pos_x_end { get; set; }

        /// <summary>
        /// 匹配区域 上边界
        /// </summary>
        [JsonProperty(PropertyName = (string)"009")]
        [ParamInfo(defaultV: "0", desc: "匹配区域 上边界")]
        public UInt16 pos_y_start { get; set; }

        /// <summary>
        /// 匹配区域 下边界
        /// </summary>
        [JsonProperty(PropertyName = (string)"010")]
        [ParamInfo(defaultV: "0", desc: "匹配区域 下边界")]
        public UInt16 pos_y_end { get; set; }

        /// <summary>
        /// 规则序号显示开关
        /// </summary>
        [JsonProperty(PropertyName = (string)"011")]
        [ParamInfo(minV: "0", maxV: "1", defaultV: "0", desc: "规则序号显示开关")]
        public byte sn_on { get; set; }

        /// <summary>
        /// 规则序号字符串
        /// </summary>
        [JsonProperty(PropertyName = (string)"012")]
        [ParamInfo(minV: "0位字符串", maxV: "4位字符串", desc: "规则序号字符串")]
        public string sn_str { get; set; }

        /// <summary>
        /// 字符串匹配开始序号
        /// </summary>
        [ParamInfo(minV: "0", maxV: "5000", defaultV: "0", desc: "字符串匹配开始序号 0表示规则不启用")]
        [JsonProperty(PropertyName = (string)"016")]
        public UInt16 match_str_start { get; set; }

        /// <summary>
        /// 字符串匹配结束序号
        /// </summary>
        [JsonProperty(PropertyName = (string)"017")]
        [ParamInfo(minV: "0", maxV: "5000", defaultV: "0", desc: "字符串匹配结束序号 0表示规则不启用")]
        public UInt16 match_str_end { get; set; }
    }

    /// <summary>
    /// 数据编辑
    /// </summary>
    [Serializable]
    public class DataEdit_DataEdit_Detail : BaseConfig<MultiConfig>//协议参数格式化编辑数据信息
    {
        /// <summary>
        /// Record type of array "005"; the parser needs this parameterless constructor to create
        /// elements.
        /// </summary>
        public DataEdit_DataEdit_Detail() : base("M") { }

        /// <summary>
        /// Stores the five arguments as given, with no check against the ranges in ParamInfo such
        /// as 4-128 for len.
        /// </summary>
        public DataEdit_DataEdit_Detail(uint match_code_id, uint match_terminal, uint match_length, string cmd, uint len) : base("M")
        {
            this.match_code_id = match_code_id;
            this.match_terminal = match_terminal;
            this.match_length = match_length;
            this.cmd = cmd;
            this.len = len;
        }

        /// <summary>
        /// 匹配码制
        /// </summary>
        [JsonProperty(PropertyName = (string)"000")]
        [ParamInfo(defaultV: "0", desc: "匹配码制")]
        public UInt32 match_code_id { get; set; }

        /// <summary>
        /// 匹配终端
        /// </summary>
        [JsonProperty(PropertyName = (string)"001")]
        [ParamInfo(defaultV: "0", desc: "匹配终端 1rs232/2usb serial/3usb hid/4rs485/5网络tcp/6调试终端/153所有终端")]
        public UInt32 match_terminal { get; set; }

        /// <summary>
        /// 匹配长度
        /// </summary>
        [JsonProperty(PropertyName = (string)"002")]
        [ParamInfo(minV: "0", maxV: "9999", defaultV: "0", desc: "匹配长度")]
        public UInt32 match_length { get; set; }

        /// <summary>
        /// 格式化编辑指令
        /// </summary>
        [JsonProperty(PropertyName = (string)"003")]
        [ParamInfo(desc: "格式化编辑指令")]
        public string cmd { get; set; }

        /// <summary>
        /// 格式化编辑指令长度
        /// </summary>
        [JsonProperty(PropertyName = (string)"004")]
        [ParamInfo(minV: "4", maxV: "128", defaultV: "0", desc: "格式化编辑指令长度")]
        public UInt32 len { get; set; }
    }

    /// <summary>
    /// 协议参数网络组网
    /// </summary>
    [Serializable]
    public class CombineNetWork : BaseConfig<MultiConfig>
    {

        /// <summary>
        /// Not one of MultiConfig's array properties, so the MultiConfig parsers and writers never
        /// visit this class; its fields carry code names but no ParamInfo.
        /// </summary>
        public CombineNetWork() : base("M") { }

        [JsonProperty(PropertyName = (string)"000")]
        public byte action { get; set; }
        [JsonProperty(PropertyName = (string)"001")]
        public byte StationID { get; set; }
        [JsonProperty(PropertyName = (string)"002")]
        public byte readNum { get; set; }
        [JsonProperty(PropertyName = (string)"003")]
        public byte deviceType { get; set; }
        [JsonProperty(PropertyName = (string)"004")]
        public byte addGroupName { get; set; }
        [JsonProperty(PropertyName = (string)"005")]
        public byte addStation { get; set; }
        [JsonProperty(PropertyName = (string)"006")]
        public string groupName { get; set; }
        [JsonProperty(PropertyName = (string)"007")]
        public string ipAddr { get; set; }
    }

    /// <summary>
    /// 网络参数配置
    /// </summary>
    [Serializable]
    public class NET_CFCEIPX
    {
        /// 静态IP情况下，实际IP地址
        [JsonProperty(PropertyName = (string)"ip")]
        public uint ipaddr { get; set; }
        /// <summary>
        /// These two properties have no JsonProperty, so Newtonsoft uses the property names netmask
        /// and gateway as JSON keys, while ipaddr and dhcp_mark map to "ip" and "dhcp".
        /// </summary>
        public uint netmask { get; set; }
        public uint gateway { get; set; }
        /// 0：静态设置IP，1：自动获取IP（DHCP方式）
        [JsonProperty(PropertyName = (string)"dhcp")]
        public byte dhcp_mark { get; set; }
        /// <summary>
        /// Excluded from runtime serialization of this [Serializable] class. When the class is
        /// marshalled to unmanaged memory, the field is laid out as a fixed three-byte array; it
        /// stays null unless set.
        /// </summary>
        [NonSerialized]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] byRes = null;

        /// <summary>
        /// Leaves every address field 0 and dhcp_mark 0.
        /// </summary>
        public NET_CFCEIPX() { }

        /// <summary>
        /// Stores the numeric address, mask and gateway as given; the four values are not validated
        /// against each other.
        /// </summary>
        public NET_CFCEIPX(uint ipaddr1, uint netmask1, uint gateway1, byte dhcp_mark)
        {
            this.ipaddr = ipaddr1;
            this.netmask = netmask1;
            this.gateway = gateway1;
            this.dhcp_mark = dhcp_mark;
        }
    }
}
