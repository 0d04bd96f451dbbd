/*
 * Maps a configuration object to and from two text forms: JSON through Newtonsoft.Json, and a flat
 * command-word string of tokens joined by a single separator byte. Every conversion works by
 * reflection over the public properties of T that carry a JsonPropertyAttribute. The attribute's
 * PropertyName is the key, and ParamsSymbol is the token written in front of each key. The writers
 * emit symbol, key and value triples, and ConvertFromCommandWordString reads the same triples back
 * onto this instance. The JSON readers build a fresh T and copy the tagged properties across, and
 * failures come back as false, null or default(T) instead of exceptions.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// T is expected to be the deriving class itself, as in CommunityConfig :
    /// BaseConfig&lt;CommunityConfig&gt;, because the methods read properties declared on T but get
    /// and set them on this; with any other T the reflection calls throw and the methods return
    /// false or null.
    /// </summary>
    [Serializable]
    public class BaseConfig<T> : IConfig<T>
    {
        #region 公有字段

        /// <summary>
        /// Single byte placed between every token; reading splits on it cast to char, and writing
        /// appends it through separateString.
        /// </summary>
        [NonSerialized]
        internal const byte separateChar = 0x7c;
        /// <summary>
        /// Token written in front of every key and required at least once in parsed input; the
        /// constructor replaces this initial value.
        /// </summary>
        [NonSerialized]
        public string ParamsSymbol = "S";

        #endregion

        #region 构造函数

        public BaseConfig(string paramsSymbol)
        {
            this.ParamsSymbol = paramsSymbol;
        }

        #endregion

        #region 转换操作

        /// <summary>
        /// Decodes the separator byte with Encoding.Default on every access, giving the
        /// one-character string appended between tokens.
        /// </summary>
        internal string separateString => Encoding.Default.GetString(new byte[] { separateChar });

        /// <summary>
        /// Parses symbol, key, value triples onto this instance after dropping the first skipNum
        /// tokens. With ParamsSymbol N and the tokens N, 450, 1: N is skipped, 450 selects
        /// PLC_Mode, and 1 is parsed as a byte and stored, so PLC_Mode becomes 1. Too few tokens, a
        /// missing symbol or any exception gives false.
        /// </summary>
        public virtual bool ConvertFromCommandWordString(string str, int skipNum = 0)
        {
            try
            {
                PropertyInfo[] infos = typeof(T).GetProperties();
                PropertyInfo info = null;
                var strs = str.Split((char)separateChar);
                // At least a key and a value must remain after skipping; three tokens with skipNum
                // 2 leave one and fail.
                if (strs.Length - skipNum < 2)
                {
                    return false;
                }
                var substrs = strs.Skip(skipNum).ToArray();
                // The symbol must appear somewhere in the remaining tokens, otherwise nothing is
                // parsed.
                var sssss = substrs.ToList().Find(x => x == ParamsSymbol);
                if (sssss == null)
                {
                    return false;
                }
                // canSet alternates between key and value positions; symbol tokens are skipped
                // before the toggle, so they do not shift the alternation.
                bool canSet = true;
                bool foundProperty = false;
                for (int i = 0; i < substrs.Length; i++)
                {
                    if (substrs[i] == ParamsSymbol) continue;

                    if (canSet)
                    {
                        // Matches the token against JsonProperty names, not C# property names;
                        // when nothing matches, the next token is still taken as the value and
                        // then discarded.
                        info = infos.ToList().Find(
                            x => ((x.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute) != null
                                && ((x.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault()) as JsonPropertyAttribute).PropertyName == substrs[i]));
                        if (info != null)
                        {
                            foundProperty = true;
                        }
                    }
                    else
                    {
                        if (foundProperty)
                        {
                            // Chooses the parser from the lowercased CLR type name, such as UInt16
                            // to uint16 or Byte to byte, and passes over unlisted types such as
                            // bool without error. A parse failure, for example 300 for a byte,
                            // throws and the method returns false, but properties already set from
                            // earlier pairs keep their new values.
                            switch (info.PropertyType.Name.ToLower())
                            {
                                case "uint16":
                                    info.SetValue(this, ushort.Parse(substrs[i]));
                                    break;
                                case "int16":
                                    info.SetValue(this, short.Parse(substrs[i]));
                                    break;
                                case "uint32":
                                    info.SetValue(this, uint.Parse(substrs[i]));
                                    break;
                                case "int32":
                                    info.SetValue(this, int.Parse(substrs[i]));
                                    break;
                                case "uint64":
                                    info.SetValue(this, ulong.Parse(substrs[i]));
                                    break;
                                case "int64":
                                    info.SetValue(this, long.Parse(substrs[i]));
                                    break;
                                case "byte":
                                    info.SetValue(this, byte.Parse(substrs[i]));
                                    break;
                                // Strings are stored as received, so a char 0 written for an empty
                                // value comes back as that one-character string, not as empty.
                                case "string":
                                    info.SetValue(this, substrs[i]);
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Clears the match so a value only applies to the key just before it.
                        foundProperty = false;
                    }
                    canSet = !canSet;

                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deserializes the JSON into a new T and copies every tagged property from it onto this.
        /// Keys missing from the JSON therefore do not keep this instance's current values: they
        /// take whatever the new T holds, such as an initializer value or zero. Empty input, a null
        /// result or any exception gives false.
        /// </summary>
        public virtual bool ConvertFromJason(string jasonStr)
        {
            try
            {
                if (string.IsNullOrEmpty(jasonStr)) return false;
                JsonSerializerSettings setting = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    Formatting = Newtonsoft.Json.Formatting.Indented,
                };
                var convert = JsonConvert.DeserializeObject<T>(jasonStr, setting);
                if (convert == null) return false;
                var infos = typeof(T).GetProperties();
                // Only properties with a JsonPropertyAttribute are copied; untagged members of
                // this are left as they are.
                for (int i = 0; i < infos.Length; i++)
                {
                    if (infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() != null)
                    {
                        var value = infos[i].GetValue(convert);
                        infos[i].SetValue(this, value);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes a symbol, key, value triple for each tagged property whose value is not null, in
        /// the order reflection returns the properties, with the separator after every token. The
        /// final separator is then removed, so the string neither starts nor ends with one; returns
        /// null on failure.
        /// </summary>
        public virtual string ConvertToCommandWordString()
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                PropertyInfo[] infos = typeof(T).GetProperties();
                for (int i = 0; i < infos.Length; i++)
                {
                    JsonPropertyAttribute attribute = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute;
                    if (attribute != null)
                    {
                        var value = infos[i].GetValue(this);
                        if (value == null) continue;
                        stringBuilder.Append(ParamsSymbol);
                        stringBuilder.Append(separateString);
                        stringBuilder.Append(attribute.PropertyName);
                        stringBuilder.Append(separateString);
                        // An empty value string is written as char 0 so the value slot is not an
                        // empty token between two separators.
                        if (value.ToString() == "")
                        {
                            stringBuilder.Append((char)0);
                        }
                        else
                        {
                            stringBuilder.Append(value);
                        }
                        stringBuilder.Append(separateString);
                    }
                }
                // Drops the trailing separator; when nothing was appended the length is zero,
                // Remove throws and the catch returns null.
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                return stringBuilder.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same output as the parameterless overload, except that keys listed in exceptstrings are
        /// left out.
        /// </summary>
        public virtual string ConvertToCommandWordString(List<string> exceptstrings)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                PropertyInfo[] infos = typeof(T).GetProperties();
                for (int i = 0; i < infos.Length; i++)
                {
                    JsonPropertyAttribute attribute = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute;
                    if (attribute != null)
                    {
                        var value = infos[i].GetValue(this);
                        if (value == null) continue;
                        // Exclusions are JSON key names such as 403, not C# property names; a null
                        // list throws here and the method returns null.
                        if (exceptstrings.Contains(attribute.PropertyName))
                        {
                            continue;
                        }

                        stringBuilder.Append(ParamsSymbol);
                        stringBuilder.Append(separateString);
                        stringBuilder.Append(attribute.PropertyName);
                        stringBuilder.Append(separateString);
                        if (value.ToString() == "")
                        {
                            stringBuilder.Append((char)0);
                        }
                        else
                        {
                            stringBuilder.Append(value);
                        }
                        stringBuilder.Append(separateString);
                    }
                }
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                return stringBuilder.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes only tagged properties that are non-null, not excluded, and whose key appears as
        /// a property name among the children of JToken; empty values become a literal marker text
        /// instead of char 0.
        /// </summary>
        public virtual string ConvertToCommandWordString(List<string> exceptstrings, JToken JToken)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                PropertyInfo[] infos = typeof(T).GetProperties();
                for (int i = 0; i < infos.Length; i++)
                {
                    JsonPropertyAttribute attribute = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute;
                    if (attribute != null)
                    {
                        var value = infos[i].GetValue(this);
                        if (value == null)
                            continue;

                        if (exceptstrings.Contains(attribute.PropertyName))
                            continue;

                        bool canFlag = false;
                        // Each child is cast to JProperty, so JToken must be an object whose
                        // children are properties; any other child makes the cast throw and the
                        // method return null.
                        foreach (JToken t1 in JToken)
                        {
                            JProperty jp = (JProperty)t1;
                            if (jp.Name == attribute.PropertyName)
                            {
                                canFlag = true;
                                break;
                            }
                        }
                        if (!canFlag)
                            continue;

                        stringBuilder.Append(ParamsSymbol);
                        stringBuilder.Append(separateString);
                        stringBuilder.Append(attribute.PropertyName);
                        stringBuilder.Append(separateString);
                        if (value.ToString() == "")
                        {
                            stringBuilder.Append("[*空*]");
                        }
                        else
                        {
                            stringBuilder.Append(value);
                        }
                        stringBuilder.Append(separateString);
                    }
                }
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                return stringBuilder.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Like the previous overload but with no exclusion list; membership is tested with the
        /// JToken indexer instead of scanning the children.
        /// </summary>
        public virtual string ConvertToCommandWordString(JToken JToken)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                PropertyInfo[] infos = typeof(T).GetProperties();
                for (int i = 0; i < infos.Length; i++)
                {
                    JsonPropertyAttribute attribute = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute;
                    if (attribute != null)
                    {
                        var value = infos[i].GetValue(this);
                        if (value == null)
                            continue;

                        // On a JObject the indexer gives null for an absent key, which skips the
                        // property.
                        var token = JToken[attribute.PropertyName];
                        bool flag = (token != null);
                        if (!flag)
                            continue;

                        stringBuilder.Append(ParamsSymbol);
                        stringBuilder.Append(separateString);
                        stringBuilder.Append(attribute.PropertyName);
                        stringBuilder.Append(separateString);
                        if (value.ToString() == "")
                        {
                            stringBuilder.Append("[*空*]");
                        }
                        else
                        {
                            stringBuilder.Append(value);
                        }
                        stringBuilder.Append(separateString);
                    }
                }
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                return stringBuilder.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Serializes this with Newtonsoft's default member selection to indented JSON, omitting
        /// null members; returns null on failure.
        /// </summary>
        public virtual string ConvertToJason()
        {
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    Formatting = Newtonsoft.Json.Formatting.Indented,
                };
                return JsonConvert.SerializeObject(this, setting);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Lists only the tagged properties whose value in this differs from the value in compare1,
        /// as symbol, key, value triples. Unlike ConvertToCommandWordString, a separator is also
        /// put in front, so the result starts and ends with one, and empty strings are written as
        /// they are. If this has PLC_Mode 1 and compare1 has 0, the result holds one triple for key
        /// 450.
        /// </summary>
        public virtual string GetCompareCommandWordString(T compare1)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                PropertyInfo[] infos = typeof(T).GetProperties();
                bool hasFlag = false;
                for (int i = 0; i < infos.Length; i++)
                {
                    JsonPropertyAttribute attribute = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute;
                    if (attribute != null)
                    {
                        var value = infos[i].GetValue(this);
                        var compare = infos[i].GetValue(compare1);
                        // Values are boxed, so != compares references and is true for any two
                        // separately boxed numbers; Equals is what decides. A property that is
                        // null on either side is never reported.
                        if (value != null && compare != null && value != compare && !value.Equals(compare))
                        {
                            stringBuilder.Append(ParamsSymbol);
                            stringBuilder.Append(separateString);
                            stringBuilder.Append(attribute.PropertyName);
                            stringBuilder.Append(separateString);
                            stringBuilder.Append(value);
                            stringBuilder.Append(separateString);
                            hasFlag = true;
                        }
                    }
                }
                // With no differences the result is null rather than an empty string.
                if (!hasFlag) return null;
                stringBuilder.Insert(0, separateString);
                return stringBuilder.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Lists a symbol and key pair for every tagged property, with no values, each token
        /// followed by the separator and one more separator in front; with no tagged properties the
        /// result is the lone separator.
        /// </summary>
        public virtual string GetInquireCommandWordString()
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                PropertyInfo[] infos = typeof(T).GetProperties();
                for (int i = 0; i < infos.Length; i++)
                {
                    JsonPropertyAttribute attribute = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute;
                    if (attribute != null)
                    {
                        stringBuilder.Append(ParamsSymbol);
                        stringBuilder.Append(separateString);
                        stringBuilder.Append(attribute.PropertyName);
                        stringBuilder.Append(separateString);
                    }
                }
                stringBuilder.Insert(0, separateString);
                return stringBuilder.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns symbol, separator and key for each tagged property, the same prefix each triple
        /// has in ConvertToCommandWordString; null if reflection throws.
        /// </summary>
        public virtual List<string> GetCommandWordStringKeys()
        {
            try
            {
                List<string> list = new List<string>();
                PropertyInfo[] infos = typeof(T).GetProperties();
                for (int i = 0; i < infos.Length; i++)
                {
                    JsonPropertyAttribute attribute = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault() as JsonPropertyAttribute;
                    if (attribute != null)
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.Append(ParamsSymbol);
                        stringBuilder.Append(separateString);
                        stringBuilder.Append(attribute.PropertyName);
                        list.Add(stringBuilder.ToString());
                    }
                }
                return list;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Static counterpart of ConvertFromJason that returns the new T itself; empty input, a
        /// null result or any exception gives default(T).
        /// </summary>
        public static T ConvertFromJason0(string jasonStr)
        {
            try
            {
                if (string.IsNullOrEmpty(jasonStr)) return default(T);
                JsonSerializerSettings setting = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    Formatting = Newtonsoft.Json.Formatting.Indented,
                };
                var convert = JsonConvert.DeserializeObject<T>(jasonStr, setting);
                if (convert == null) return default(T);
                return convert;
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Static serializer for any T value, using the same settings as the instance
        /// ConvertToJason; returns null on failure.
        /// </summary>
        public static string ConvertToJason(T t)
        {
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    Formatting = Newtonsoft.Json.Formatting.Indented,
                };
                return JsonConvert.SerializeObject(t, setting);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
