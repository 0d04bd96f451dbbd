/*
 * Flattens a device configuration into one list of editable key/value rows and converts those
 * values to and from hex text for display. GetParamsList reads five configuration sections by
 * reflection. Each property with a JsonProperty attribute and a non-null value becomes one
 * GeneralParma. The key is a one-letter section prefix, a '|', and the JSON name; library and list
 * entries add an index. The constructor chooses the display group from the key's first letter and
 * turns on hex mode for a few keys. The Value property then converts between the stored text and
 * hex digits for editing.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using Dornerix.MiraLin.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace QuabeRex.Models
{
    /// <summary>
    /// Each instance is one row. Key and Value come from the configuration, and the optional range,
    /// default and description come from a ParamInfo attribute.
    /// </summary>
    public class GeneralParma : ObservableObject
    {
        /// <summary>
        /// Sections are read in a fixed order: default library, operator, network, the eight
        /// libraries, then multi-value lists. Callers see the rows in that order. Any property
        /// without a JsonProperty attribute, or whose value is null, is left out.
        /// </summary>
        public static List<GeneralParma> GetParamsList(DeviceConfig config)
        {
            List<GeneralParma> ret = new List<GeneralParma>(); ;
            // Only the DefaultLibConfig type's properties are listed, and each is read from
            // config.defaultLib. The same pattern then repeats for operatorLib with prefix S and
            // communityLib with prefix N.
            PropertyInfo[] infos = typeof(DefaultLibConfig).GetProperties();
            for (int i = 0; i < infos.Length; i++)
            {
                object infoJson = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                object infoDesc = infos[i].GetCustomAttributes(typeof(ParamInfoAttribute), false).FirstOrDefault();
                object val = infos[i].GetValue(config.defaultLib);
                // A missing ParamInfo attribute does not drop the row. It only selects the
                // two-argument constructor, which leaves range, default and description null.
                if (infoJson != null && val != null)
                {
                    if (infoDesc == null || !(infoDesc is ParamInfoAttribute))
                    {
                        ret.Add(new GeneralParma(("D|" + (infoJson as JsonPropertyAttribute).PropertyName), val.ToString()));
                    }
                    else
                    {
                        ret.Add(new GeneralParma(("D|" + (infoJson as JsonPropertyAttribute).PropertyName)
                            , val.ToString()
                            , (infoDesc as ParamInfoAttribute).MinValue
                            , (infoDesc as ParamInfoAttribute).MaxValue
                            , (infoDesc as ParamInfoAttribute).DefaultValue
                            , (infoDesc as ParamInfoAttribute).Description));
                    }
                }
            }
            infos = typeof(OperatorConfig).GetProperties();
            for (int i = 0; i < infos.Length; i++)
            {
                object infoJson = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                object val = infos[i].GetValue(config.operatorLib);
                object infoDesc = infos[i].GetCustomAttributes(typeof(ParamInfoAttribute), false).FirstOrDefault();
                if (infoJson != null && val != null)
                {
                    if (infoDesc == null || !(infoDesc is ParamInfoAttribute))
                    {
                        ret.Add(new GeneralParma(("S|" + (infoJson as JsonPropertyAttribute).PropertyName), val.ToString()));
                    }
                    else
                    {
                        ret.Add(new GeneralParma(("S|" + (infoJson as JsonPropertyAttribute).PropertyName)
                            , val.ToString()
                            , (infoDesc as ParamInfoAttribute).MinValue
                            , (infoDesc as ParamInfoAttribute).MaxValue
                            , (infoDesc as ParamInfoAttribute).DefaultValue
                            , (infoDesc as ParamInfoAttribute).Description));
                    }
                }
            }
            infos = typeof(CommunityConfig).GetProperties();
            for (int i = 0; i < infos.Length; i++)
            {
                object infoJson = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                object val = infos[i].GetValue(config.communityLib);
                object infoDesc = infos[i].GetCustomAttributes(typeof(ParamInfoAttribute), false).FirstOrDefault();
                if (infoJson != null && val != null)
                {
                    if (infoDesc == null || !(infoDesc is ParamInfoAttribute))
                    {
                        ret.Add(new GeneralParma(("N|" + (infoJson as JsonPropertyAttribute).PropertyName), val.ToString()));
                    }
                    else
                    {
                        ret.Add(new GeneralParma(("N|" + (infoJson as JsonPropertyAttribute).PropertyName)
                            , val.ToString()
                            , (infoDesc as ParamInfoAttribute).MinValue
                            , (infoDesc as ParamInfoAttribute).MaxValue
                            , (infoDesc as ParamInfoAttribute).DefaultValue
                            , (infoDesc as ParamInfoAttribute).Description));
                    }
                }
            }
            infos = typeof(LibConfig).GetProperties();
            for (int i = 0; i < infos.Length; i++)
            {
                object infoJson = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                object infoDesc = infos[i].GetCustomAttributes(typeof(ParamInfoAttribute), false).FirstOrDefault();
                // The loop always reads exactly eight entries, so config.libConfigs must hold at
                // least eight elements or indexing throws.
                for (int j = 0; j < 8; j++)
                {
                    object val = infos[i].GetValue(config.libConfigs[j]);
                    if (infoJson != null && val != null)
                    {
                        if (infoDesc == null || !(infoDesc is ParamInfoAttribute))
                        {
                            // The two-digit library index sits between the prefix and the JSON
                            // name. For j = 3 the key begins "L|03", and the JSON name follows
                            // with no separator.
                            ret.Add(new GeneralParma(("L|" + j.ToString("00") + (infoJson as JsonPropertyAttribute).PropertyName), val.ToString()));
                        }
                        else
                        {
                            ret.Add(new GeneralParma(("L|" + j.ToString("00") + (infoJson as JsonPropertyAttribute).PropertyName)
                                , val.ToString()
                                , (infoDesc as ParamInfoAttribute).MinValue
                                , (infoDesc as ParamInfoAttribute).MaxValue
                                , (infoDesc as ParamInfoAttribute).DefaultValue
                                , "库" + (j + 1) + " " + (infoDesc as ParamInfoAttribute).Description));
                        }
                    }
                }
            }
            infos = typeof(MultiConfig).GetProperties();
            for (int i = 0; i < infos.Length; i++)
            {
                object infoJson = infos[i].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                object infoDesc = infos[i].GetCustomAttributes(typeof(ParamInfoAttribute), false).FirstOrDefault();
                // Properties whose value is not an IEnumerable<object>, or is null, are skipped.
                // Each list element's own JsonProperty properties become separate rows.
                IEnumerable<object> vals = infos[i].GetValue(config.multiLib) as IEnumerable<object>;
                if (infoJson == null || vals == null)
                    continue;
                for (int j = 0; j < vals.Count(); j++)
                {

                    PropertyInfo[] properties = vals.ToArray()[j].GetType().GetProperties();
                    if (properties == null)
                        continue;
                    for (int k = 0; k < properties.Length; k++)
                    {
                        object valJson = properties[k].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                        object valInfo = properties[k].GetCustomAttributes(typeof(ParamInfoAttribute), false).FirstOrDefault();
                        if (valJson == null)
                            continue;
                        object val = properties[k].GetValue(vals.ToArray()[j]);
                        if (infoJson != null && vals != null && valJson != null && val != null)
                        {
                            // For the list whose JSON name is "003", only elements 0 to 7 produce
                            // rows. Elements from index 8 on are skipped.
                            if ((infoJson as JsonPropertyAttribute).PropertyName == "003" && j > 7)
                                continue;

                            if (valInfo == null || !(valInfo is ParamInfoAttribute))
                            {
                                // The key joins the list's JSON name, a three-digit element index
                                // and the element property's JSON name. For element 12 the middle
                                // part is "012".
                                ret.Add(new GeneralParma(("M|" + (infoJson as JsonPropertyAttribute).PropertyName + j.ToString("000") + (valJson as JsonPropertyAttribute).PropertyName), val.ToString()));
                            }
                            else
                            {
                                ret.Add(new GeneralParma(("M|" + (infoJson as JsonPropertyAttribute).PropertyName + j.ToString("000") + (valJson as JsonPropertyAttribute).PropertyName)
                                    , val.ToString()
                                    ,(valInfo as ParamInfoAttribute).MinValue
                                    ,(valInfo as ParamInfoAttribute).MaxValue
                                    ,(valInfo as ParamInfoAttribute).DefaultValue
                                    ,(infoDesc as ParamInfoAttribute).Description + " " + (valInfo as ParamInfoAttribute).Description));
                            }
                        }
                    }

                }
            }
            return ret;
        }

        private String description;

        public String Description
        {
            get { return description; }
            set { description = value; OnPropertyChanged(nameof(Description)); }
        }

        private String key;

        public String Key
        {
            get { return key; }
            set { key = value; OnPropertyChanged(nameof(Key)); }
        }

        private String group;

        public String Group
        {
            get { return group; }
            set { group = value; OnPropertyChanged(nameof(Group)); }
        }

        private String _value;

        /// <summary>
        /// Fields are set directly rather than through the properties, so construction raises no
        /// change notifications.
        /// </summary>
        public GeneralParma(String key, String value)
        {
            this.key = key;
            this._value = value;
            // The group comes only from the key's first character. A key starting with any letter
            // other than D, M, S, L or N leaves Group null.
            switch (key.Substring(0, 1))
            {
                case "D":
                    group = "D默认参数";
                    break;
                case "M":
                    group = "M复合参数";
                    break;
                case "S":
                    group = "S操作参数";
                    break;
                case "L":
                    group = "L配置库参数";
                    break;
                case "N":
                    group = "N网络参数";
                    break;
            }
            // Hex mode is chosen by substring match, so any key containing S|354, S|355 or S|356
            // displays its value as hex. The six-argument constructor chains here, so it gets the
            // same rule.
            if (key.Contains("S|354") ||
                key.Contains("S|355") ||

                key.Contains("S|356")) { this.isHex = true; }
        }

        /// <summary>
        /// Adds range, default and description after the two-argument constructor has set key,
        /// value, group and hex mode.
        /// </summary>
        public GeneralParma(String key, String value, String minvalue, String maxvalue, String defaultvalue, String description) : this(key, value)
        {
            _minvalue = minvalue;
            _maxvalue = maxvalue;
            _defaultvalue = defaultvalue;
            this.description = description;
        }

        private String _minvalue;
        private String _maxvalue;
        private String _defaultvalue;

        /// <summary>
        /// In hex mode the getter returns each byte of the stored text as two uppercase hex
        /// digits, so "A1" reads as "4131". Characters above 0xFF encode as '?' and read back as
        /// "3F".
        /// </summary>
        public String Value
        {
            get 
            {
                if (isHex)
                {
                    byte[] bytes = Encoding.Latin1.GetBytes(_value);
                    string hex = "";
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        // PadLeft keeps each byte at two digits. A byte of 0x0A formats as "A" and
                        // becomes "0A", so the digit pairs stay aligned when the setter parses
                        // them back.
                        hex += bytes[i].ToString("X").PadLeft(2, '0');
                    }
                    return hex;
                }
                else
                {
                    return _value;
                }
            }
            set 
            {
                if (isHex)
                {
                    String fix = "";
                    // Odd-length input gets a leading zero so it splits into whole bytes. "ABC"
                    // becomes "0ABC", which parses to bytes 0x0A and 0xBC. A pair that is not
                    // valid hex makes Byte.Parse throw.
                    if (value.Length % 2 == 1) { fix = "0" + value; }
                    else { fix = value; }
                    var outputBytes = new byte[fix.Length / 2];
                    for (var i = 0; i < outputBytes.Length; i++)
                    {
                        outputBytes[i] =
                          Byte.Parse(fix.Substring(i * 2, 2),
                            System.Globalization.NumberStyles.HexNumber);
                    }
                    // Each byte becomes the character with the same code, so every byte survives
                    // a round trip.
                    _value = Encoding.Latin1.GetString(outputBytes);
                }
                else
                {
                    _value = value;
                }

                OnPropertyChanged(nameof(Value)); 
            }
        }

        public String MinValue
        {
            get { return _minvalue; }
            set { _minvalue = value; OnPropertyChanged(nameof(MinValue)); }
        }

        public String MaxValue
        {
            get { return _maxvalue; }
            set { _maxvalue = value; OnPropertyChanged(nameof(MaxValue)); }
        }

        public String DefaultValue
        {
            get { return _defaultvalue; }
            set { _defaultvalue = value; OnPropertyChanged(nameof(DefaultValue)); }
        }

        /// <summary>
        /// Starts at 1 and is not set by either constructor or by GetParamsList.
        /// </summary>
        private int _intvalue = 1;

        public int IntValue
        {
            get { return _intvalue; }
            set { _intvalue = value; OnPropertyChanged(nameof(IntValue)); }
        }

        /// <summary>
        /// Set by the constructor from the key. Changing it through IsHex later changes how the
        /// same stored _value is read and written.
        /// </summary>
        private bool isHex;

        public bool IsHex
        {
            get { return isHex; }
            set { isHex = value; OnPropertyChanged(nameof(IsHex)); }
        }

    }
}
