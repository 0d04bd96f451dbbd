/*
 * Holds a device configuration split into groups, each under a one-letter JSON name: L (lib
 * array), D (default), S (scanner), N (communication) and M (multicode). Compare reads each
 * group's JSON-tagged properties by reflection and records every value that differs from a
 * reference config as a key like "D|name" mapped to [current, reference]. The results go into the
 * three change dictionaries, which route a change to general, network-connection or restart
 * handling. GetString builds one pipe-separated command string from the groups, and DeepCopy
 * clones a config by round-tripping it through JSON.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Collections;
using Newtonsoft.Json.Serialization;

namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// 配置信息结构体
    /// </summary>
    [Serializable]
    public class DeviceConfig
    {
        #region 公有属性
        /// <summary>
        /// 变更的配置项
        /// </summary>
        [NonSerialized] public Dictionary<string, string[]> changedkeyValuePairs = new Dictionary<string, string[]>();

        /// <summary>
        /// 变更的网络连接配置项
        /// </summary>
        [NonSerialized] public Dictionary<string, string[]> changedkeyValuePairsNet = new Dictionary<string, string[]>();

        /// <summary>
        /// 变更后需要重启的配置项
        /// </summary>
        [NonSerialized] public Dictionary<string, string[]> changedkeyValuePairsNeedRestart = new Dictionary<string, string[]>();

        /// <summary>
        /// Adds nothing to the object default, so the text is the type name and carries no
        /// configuration values.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// 1-8配置库参数
        /// </summary>
        [JsonProperty(PropertyName = "L")] public LibConfig[] libConfigs { get; set; }

        /// <summary>
        /// Backing field for defaultLib; the property only reads and writes it.
        /// </summary>
        private DefaultLibConfig 默认配置库参数D;

        /// <summary>
        /// 默认配置库参数
        /// </summary>
        [JsonProperty(PropertyName = "D")] 
        public DefaultLibConfig defaultLib
        {
            get { return 默认配置库参数D; }
            set { 默认配置库参数D = value; }
        }

        /// <summary>
        /// Scanner库参数
        /// </summary>
        [JsonProperty(PropertyName = "S")] public OperatorConfig operatorLib { get; set; }

        /// <summary>
        /// Communication库参数
        /// </summary>
        [JsonProperty(PropertyName = "N")] public CommunityConfig communityLib { get; set; }

        /// <summary>
        /// Multicode库参数
        /// </summary>
        [JsonProperty(PropertyName = "M")] public MultiConfig multiLib { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// 配置信息对比
        /// </summary>
        /// <param name="config1">参考的配置信息</param>
        public void Compare(DeviceConfig config1)
        {
            // Dictionary.Add throws on a duplicate key, so results from an earlier call must be
            // cleared before they are rebuilt. The network dictionary is cleared later, just
            // before the N pass.
            changedkeyValuePairs.Clear();
            changedkeyValuePairsNeedRestart.Clear();
            

            // Only properties that carry a JsonPropertyAttribute are compared, and its
            // PropertyName becomes part of the change key.
            PropertyInfo[] mPropertyInfos = typeof(DefaultLibConfig).GetProperties();
            foreach (var info in mPropertyInfos)
            {
                object mArrt = info.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                object mValue1 = info.GetValue(defaultLib, null);
                object mValue2 = info.GetValue(config1.defaultLib, null);
                // An empty string on one side and "\0" on the other count as the same value, so
                // this flag and the next suppress that pair. Both flags need both values to be
                // non-null.
                bool d1Empty = mValue1 != null && mValue2 != null && string.IsNullOrEmpty(mValue1.ToString()) && mValue2.Equals("\0");
                bool d2Empty = mValue1 != null && mValue2 != null && string.IsNullOrEmpty(mValue2.ToString()) && mValue1.Equals("\0");
                // Entries are recorded only when both sides are non-null and differ, and the
                // property named "400" is never recorded. A null on either side means no change is
                // reported.
                if (mArrt != null && mValue1 != null && mValue2 != null && !mValue1.Equals(mValue2)&& (mArrt as JsonPropertyAttribute).PropertyName!="400" && !d1Empty && !d2Empty)
                {
                    // The value array is always ordered as [this config's value, config1's value].
                    changedkeyValuePairs.Add($"D|{(mArrt as JsonPropertyAttribute).PropertyName}",
                        new[] {mValue1.ToString(), mValue2.ToString()});
                }

            }

            mPropertyInfos = typeof(OperatorConfig).GetProperties();
            foreach (var info in mPropertyInfos)
            {
                object mArrt = info.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                object mValue1 = info.GetValue(operatorLib, null);
                object mValue2 = info.GetValue(config1.operatorLib, null);               

                // Uses the same empty-string and "\0" equivalence as the D pass, but this pass has
                // no excluded property name.
                bool d1Empty = mValue1 != null && mValue2 != null && string.IsNullOrEmpty(mValue1.ToString()) && mValue2.Equals("\0");
                bool d2Empty = mValue1 != null && mValue2 != null && string.IsNullOrEmpty(mValue2.ToString()) && mValue1.Equals("\0");

                if (mArrt != null && mValue1 != null&& mValue2!=null && !mValue1.Equals(mValue2)&&!d1Empty&& !d2Empty)
                {
                    changedkeyValuePairs.Add($"S|{(mArrt as JsonPropertyAttribute).PropertyName}", new[] { mValue1.ToString(), mValue2.ToString() });
                }
            }

            mPropertyInfos = typeof(LibConfig).GetProperties();
            foreach (var info in mPropertyInfos)
            {
                object mArrt = info.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                // Compares the first eight entries of both libConfigs arrays, so each array needs
                // at least eight elements. Unlike D and S, this pass has no empty-string and "\0"
                // equivalence.
                for (int i = 0; i < 8; i++)
                {
                    object mValue1 = info.GetValue(libConfigs[i], null);
                    object mValue2 = info.GetValue(config1.libConfigs[i], null);
                    if (mArrt != null && mValue1 != null && mValue2 != null && !mValue1.Equals(mValue2))
                    {
                        // The index is zero-padded to two digits. For example, index 3 with
                        // property name "010" gives the key "L|03010".
                        changedkeyValuePairs.Add(
                            $"L|{i:00}{(mArrt as JsonPropertyAttribute).PropertyName}",
                            new[] {mValue1.ToString(), mValue2.ToString()});
                    }

                }
            }

            mPropertyInfos = typeof(MultiConfig).GetProperties();
            foreach (var info in mPropertyInfos)
            {
                object mArrt = info.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                // Casting to IEnumerable<object> succeeds for collections of reference-type
                // elements. Any other value, including a value-type collection, becomes null and
                // is skipped below.
                IEnumerable<object> mValue1 = info.GetValue(multiLib, null) as IEnumerable<object>;
                IEnumerable<object> mValue2 = info.GetValue(config1.multiLib, null) as IEnumerable<object>;
                if (mArrt == null || mValue1== null || mValue2==null)
                {
                    continue;
                }

                // Walks the collection by index in mValue1, and reads mValue2 at the same
                // position, so the reference collection must be at least as long as the current
                // one.
                for (int i = 0; i < mValue1.Count(); i++)
                {
                    // The inner properties come from the runtime type of each element, so mixed
                    // element types are handled one element at a time.
                    PropertyInfo[] mPropertyInfos2 = (mValue1.ToArray())[i].GetType().GetProperties();
                    if (mPropertyInfos2 == null)
                    {
                        continue;
                    }

                    foreach (var info2 in mPropertyInfos2)
                    {
                        object mArrt2 = info2.GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                        if (mArrt2 == null)
                        {
                            continue;
                        }

                        object mValue12 = info2.GetValue(mValue1.ToArray()[i], null);
                        object mValue22 = info2.GetValue(mValue2.ToArray()[i], null);

                        // For the collection named "003", elements at index 8 and above are
                        // skipped, so only its first eight entries are compared.
                        if (mArrt != null && mValue1 != null && mArrt2 != null && mValue12 != null && (mArrt as JsonPropertyAttribute).PropertyName == "003" && i > 7)
                        {
                            continue;
                        }

                        if (mArrt != null && mValue1 != null && mValue2 != null && mArrt2 != null && mValue12 != null && mValue22 != null && !mValue12.Equals(mValue22))
                        {
                            // Outer name, then a three-digit index, then the inner name. For
                            // example, outer "003", index 5 and inner "001" give the key
                            // "M|003005001".
                            changedkeyValuePairs.Add(
                                $"M|{(mArrt as JsonPropertyAttribute).PropertyName}{i:000}{(mArrt2 as JsonPropertyAttribute).PropertyName}",
                                new[] { mValue12.ToString(), mValue22.ToString() });
                        }

                    }
                }
            }

            // These flags persist across the loop, so their effect depends on the order reflection
            // returns the properties: they only affect properties visited after "450".
            bool reOpenFt = false;//重新打开通讯
            bool showCom = false;//显示com口
            bool changed = false;
            changedkeyValuePairsNet.Clear();
            mPropertyInfos = typeof(CommunityConfig).GetProperties();
            for (int i = 0; i < mPropertyInfos.Length; i++)
            {
                object mArrt = mPropertyInfos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false)
                    .FirstOrDefault();
                // Tests the C# property name, not the JSON name.
                if (mPropertyInfos[i].Name.Contains("NET_CONNECT"))
                {
                    object mValue1 = mPropertyInfos[i].GetValue(communityLib, null);
                    object mValue2 = mPropertyInfos[i].GetValue(config1.communityLib, null);
                    if (mArrt != null && mValue1 != null && mValue2 != null)
                    {
                        // NET_CONNECT values are recorded whether or not they differ, so the full
                        // set is available when any one of them changes.
                        changedkeyValuePairsNet.Add(
                            $"N|{(mArrt as JsonPropertyAttribute).PropertyName}",
                            new[] {mValue1.ToString(), mValue2.ToString()});
                    }
                    // The static object.Equals tolerates nulls, so a change from or to null still
                    // sets the flag.
                    if (!Equals(mValue1, mValue2))
                    {
                        changed = true;
                    }

                }
                else
                {
                    object mValue1 = mPropertyInfos[i].GetValue(communityLib, null);
                    object mValue2 = mPropertyInfos[i].GetValue(config1.communityLib, null);

                    // showCom is set when this config's "450" value is "6". It later lets a change
                    // to "454" count as needing a restart.
                    if (mArrt != null && mValue1 != null && mValue2 != null && (mArrt as JsonPropertyAttribute).PropertyName == "450"&&mValue1.ToString()=="6")
                    {
                        showCom = true;
                    }
                    // reOpenFt is set when the reference "450" value is "6" and the current value
                    // differs.
                    if (mArrt != null && mValue1 != null && mValue2 != null && (mArrt as JsonPropertyAttribute).PropertyName == "450" && mValue2.ToString() == "6" && !mValue1.Equals(mValue2) )
                    {
                        reOpenFt = true;
                    }

                    // The branches are tested in order, and the first match wins. Changes to
                    // "463", to "450" moving to "6", to "456", every differing property after
                    // reOpenFt is set, and "454" while showCom is set all go to the restart
                    // dictionary. Anything else that differs falls through to the general
                    // dictionary.
                    if (mArrt != null && mValue1 != null && mValue2 != null && !mValue1.Equals(mValue2) && (mArrt as JsonPropertyAttribute).PropertyName == "463")
                    {
                        changedkeyValuePairsNeedRestart.Add(
                            $"N|{(mArrt as JsonPropertyAttribute).PropertyName}",
                            new[] { mValue1.ToString(), mValue2.ToString() });
                    }
                    else if (mArrt != null && mValue1 != null && mValue2 != null && !mValue1.Equals(mValue2) && (mArrt as JsonPropertyAttribute).PropertyName == "450" && mValue2.ToString() == "6")
                    {
                        changedkeyValuePairsNeedRestart.Add(
                            $"N|{(mArrt as JsonPropertyAttribute).PropertyName}",
                            new[] { mValue1.ToString(), mValue2.ToString() });
                    }
                    else if (mArrt != null && mValue1 != null && mValue2 != null && !mValue1.Equals(mValue2) && (((mArrt as JsonPropertyAttribute).PropertyName == "456") || reOpenFt))
                    {
                        changedkeyValuePairsNeedRestart.Add(
                            $"N|{(mArrt as JsonPropertyAttribute).PropertyName}",
                            new[] { mValue1.ToString(), mValue2.ToString() });
                    }
                    else if (showCom ==true && mArrt != null && mValue1 != null && mValue2 != null && !mValue1.Equals(mValue2) && ( (mArrt as JsonPropertyAttribute).PropertyName == "454"))
                    {
                        changedkeyValuePairsNeedRestart.Add(
                            $"N|{(mArrt as JsonPropertyAttribute).PropertyName}",
                            new[] { mValue1.ToString(), mValue2.ToString() });
                    }
                    else if (mArrt != null && mValue1 != null && mValue2 != null && !mValue1.Equals(mValue2) )
                    {
                        changedkeyValuePairs.Add(
                            $"N|{(mArrt as JsonPropertyAttribute).PropertyName}",
                            new[] { mValue1.ToString(), mValue2.ToString() });
                    }
                }
                
            }

            // If no NET_CONNECT value differed, the recorded values are dropped, so the network
            // dictionary is either empty or holds the whole NET_CONNECT set.
            if (!changed)
            {
                changedkeyValuePairsNet.Clear();
            }
        }

        /// <summary>
        /// Each group converts itself using the matching section of mJObject. mJObject therefore
        /// needs the keys D, S, N, L and M, and its L array must be at least as long as libConfigs.
        /// </summary>
        public string GetString(JObject mJObject)
        {
            string ret = "";
            string defaultStr = defaultLib.ConvertToCommandWordString(mJObject["D"]);
            string operatorStr = operatorLib.ConvertToCommandWordString(mJObject["S"]);
            // The communication group also receives the list "000" to "003" alongside its JSON
            // section.
            string communityStr = communityLib.ConvertToCommandWordString(new List<string> { "000", "001", "002", "003" }, mJObject["N"]);
            string libStr = "";
            for (int i = 0; i < libConfigs.Length; i++)
            {
                // Each lib is converted with its index and its element of the L array, then
                // followed by a separator.
                libStr += libConfigs[i].ConvertToCommandWordString(i, mJObject["L"][i]) + "|";
            }

            // Removes the trailing separator. For example, two libs converting to "a" and "b"
            // build "a|b|", which becomes "a|b".
            libStr = libStr.TrimEnd('|');
            string mutilStr = multiLib.ConvertToCommandWordString(mJObject["M"]);
            // The groups are joined in a fixed order (D, S, N, L, M) behind the "CFSAXXX" prefix.
            ret = $"CFSAXXX|{defaultStr}|{operatorStr}|{communityStr}|{libStr}|{mutilStr}";
            // The "[*空*]" marker in the converted text is replaced by a "\0" character in the
            // final string.
            return ret.Replace("[*空*]", "\0");
        }

        /// <summary>
        /// Gives each group the same letter used as its JSON name and key prefix. All groups and
        /// every libConfigs entry must be non-null.
        /// </summary>
        public void SetParamsSymbol()
        {
            defaultLib.ParamsSymbol = "D";
            operatorLib.ParamsSymbol = "S";
            communityLib.ParamsSymbol = "N";
            multiLib.ParamsSymbol = "M";
            for (int i = 0; i < libConfigs.Length; i++)
            {
                libConfigs[i].ParamsSymbol = "L";
            }
        }
        #endregion

        #region static method

        /// <summary>
        /// 获得一个完全隔离的对象的深拷贝
        /// </summary>
        /// <param name="obj">一个可序列化对象</param>
        /// <returns>一个深拷贝后的序列化还原对象</returns>
        public static DeviceConfig DeepCopy(DeviceConfig obj)
        {
            DeviceConfig mObj;
            // These settings are passed only to deserialization, so serialization runs with
            // default settings and writes null properties as null tokens.
            var jsonSerializerSettings = new JsonSerializerSettings()
            {
                //序列化设置（属性为null，不序列化该属性）
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Newtonsoft.Json.Formatting.Indented
            };
            // Deserializing with NullValueHandling.Ignore skips the null tokens, so those members
            // keep whatever the constructor and field initializers assign. The result is rebuilt
            // from text and shares no object references with obj.
            string strAttr = JsonConvert.SerializeObject(obj);
            //将json序列化的字符串，反序列化为对象
            mObj = JsonConvert.DeserializeObject<DeviceConfig>(strAttr, jsonSerializerSettings);
            
            return mObj;
        }

        /// <summary>
        /// 获得一个完全隔离的对象的深拷贝
        /// </summary>
        /// <param name="obj">一个可序列化对象</param>
        /// <returns>一个深拷贝后的序列化还原对象</returns>
        public static DeviceConfig DeepCopy(DeviceConfig obj, IContractResolver ruler)
        {
            DeviceConfig mObj;
            var jsonSerializerSettings = new JsonSerializerSettings()
            {
                //序列化设置（属性为null，不序列化该属性）
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Newtonsoft.Json.Formatting.Indented
            };
            // With a null ruler the default contract resolver is kept. The resolver only shapes
            // deserialization, because serialization uses default settings.
            if (ruler != null)
                jsonSerializerSettings.ContractResolver = ruler;
            string strAttr = JsonConvert.SerializeObject(obj);
            //将json序列化的字符串，反序列化为对象
            mObj = JsonConvert.DeserializeObject<DeviceConfig>(strAttr, jsonSerializerSettings);

            return mObj;
        }



        #endregion

        
    }
}
