/*
 * Provides central static access to the application's settings and its fixed lookup tables. Most
 * properties re-read ConfigurationManager.AppSettings on every get, parse the raw text, and fall
 * back to a hard-coded default when the key is missing or cannot be parsed. Because Save refreshes
 * the appSettings section, a value it writes is visible on the next read. The version-range
 * properties return the raw string and have no default. The remaining members are static fields
 * and dictionaries built once at type initialization; they map interface codes, barcode symbology
 * bytes or control-character names to display text or byte values.
 */
using System.Configuration;
using System.Reflection;
using System.Windows;
using System.Collections.Generic;
using QuabeRex.Helper;

namespace QuabeRex.Resource
{
    public class StaticResource
    {
        /// <summary>
        /// Looks the key up in the current WPF application's resources and returns its text. An
        /// absent resource makes the indexer return null, so ToString throws and the catch returns
        /// defaultvalue, or the key itself when no default was given. For example, looking up a
        /// missing "Title" with no default returns "Title".
        /// </summary>
        public static string GetAppResourceByKey(string key, string defaultvalue = null)
        {
            try
            {
                return Application.Current.Resources[key].ToString();
            }
            catch
            {
                return defaultvalue != null ? defaultvalue : key;
            }
        }

        /// <summary>
        /// Evaluated once, when the class is first used, from the executing assembly's version. It
        /// produces "CodeScan Setup Tool(major.minor.build.revision)", with no space before the
        /// parenthesis.
        /// </summary>
        public static string WindowTitle = "CodeScan Setup Tool" + "(" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + ")";
        public static int Language
        {
            get
            {
                int v;
                // TryParse returns false for a missing key (null) or non-numeric text, so the
                // language index falls back to 0.
                if (int.TryParse(ConfigurationManager.AppSettings["Language"], out v))
                {
                    return v;
                }
                else
                {
                    return 0;
                }
            }
        }

        public static Visibility ParamsListDisplay
        {
            get
            {
                bool v;
                // bool.TryParse accepts only "true" or "false", in any case. Anything else,
                // including "1" or a missing key, keeps the list visible; only an explicit false
                // collapses it.
                if (bool.TryParse(ConfigurationManager.AppSettings["ParamsListDisplay"], out v))
                {
                    return v ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public static int IsPlaintext
        {
            get
            {
                int v;
                // Unlike Language, a missing or non-numeric value defaults to 1. Any other
                // integer, not just 0 or 1, is passed through unchanged.
                if (int.TryParse(ConfigurationManager.AppSettings["IsPlaintext"], out v))
                {
                    return v;
                }
                else
                {
                    return 1;
                }
            }
        }
        // 读取配置默认显示的编码项方式
        public static string EncodingName
        {
            get
            {
                string v = "Auto";
                // An empty or missing value falls back to "Auto". Any non-empty text, even
                // whitespace, is returned as is.
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["EncodingName"]))
                {
                    return ConfigurationManager.AppSettings["EncodingName"];
                } else
                {
                    return v;
                }
            }
        }
        // 读取配置最大学习时间
        public static int MaxLearningTime
        {
            get
            {
                int v;
                // A missing, empty or non-numeric value gives 300. Zero or a negative number is
                // returned unchanged, since there is no range check.
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["MaxLearningTime"]) && int.TryParse(ConfigurationManager.AppSettings["MaxLearningTime"], out v))
                {
                    return v;
                }
                else
                {
                    return 300;
                }
            }
        }
        // 读取配置是否启用UseNotifyIcon
        public static bool UseNotifyIcon
        {
            get
            {
                int v;
                // Stored as an integer flag, not a boolean: "1" or any positive number enables it.
                // "0", negative numbers, "true" and a missing key all give false.
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["UseNotifyIcon"]) && int.TryParse(ConfigurationManager.AppSettings["UseNotifyIcon"], out v))
                {
                    return v > 0;
                }
                else
                {
                    return false;
                }
            }
        }
        // 读取配置是否使用长UDP
        public static bool UseLongUDP
        {
            get
            {
                int v;
                // Follows the same integer-flag rule as UseNotifyIcon: only a value that parses to
                // a positive integer turns it on.
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["UseLongUDP"]) && int.TryParse(ConfigurationManager.AppSettings["UseLongUDP"], out v))
                {
                    return v > 0;
                }
                else
                {
                    return false;
                }
            }
        }
        // 读取配置UDP搜索延时时间
        public static int UdpSearchDelayTime
        {
            get
            {
                int v;
                // Falls back to 300 on missing or unparsable text, the same default as
                // MaxLearningTime but read from its own key.
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["UdpSearchDelayTime"]) && int.TryParse(ConfigurationManager.AppSettings["UdpSearchDelayTime"], out v))
                {
                    return v;
                } else
                {
                    return 300;
                }
            }
        }
        // 读取配置广播端口
        public static int BroadCastPort
        {
            get
            {
                int v;
                // Any integer is accepted with no port-range check, so 70000 or -1 is returned as
                // is. Only missing or non-numeric text falls back to 8087.
                if (int.TryParse(ConfigurationManager.AppSettings["BroadCastPort"], out v))
                {
                    return v;
                }
                else
                {
                    return 8087;
                }
            }
        }
        // 读取配置图片保存路径
        public static string GrabPath
        {
            get
            {
                string v = @"D:\Photo";
                // An empty or missing value falls back to the fixed folder. The configured path is
                // returned without any check that it exists.
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["GrabPath"]))
                {
                    return ConfigurationManager.AppSettings["GrabPath"];
                } else
                {
                    return v;
                }
            }
        }
        // 读取配置硬件图片保存路径
        public static string GrabPathHardware
        {
            get
            {
                string v = @"D:\GrabPhoto";
                // Uses the same fallback pattern as GrabPath, with its own key and default folder.
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["GrabPathHardware"]))
                {
                    return ConfigurationManager.AppSettings["GrabPathHardware"];
                }
                else
                {
                    return v;
                }
            }
        }
        // 读取配置本地图片保存路径
        public static string ImagePath
        {
            get
            {
                string v = @"D:\Image";
                // Uses the same fallback pattern as GrabPath, with its own key and default folder.
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["ImagePath"]))
                {
                    return ConfigurationManager.AppSettings["ImagePath"];
                }
                else
                {
                    return v;
                }
            }
        }
        // 修改配置内容
        public static void Save(string key, string value)
        {
            // Opens the executable's own .config file rather than a per-user file, so the change
            // is shared by all users and needs write access to that file.
            var app = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The key must already exist in appSettings: the Settings indexer returns null for an
            // absent key, and setting .Value would then throw. The value must also be non-null
            // because of the ToString call.
            app.AppSettings.Settings[key].Value = value.ToString();
            app.Save();
            // Refreshing the section after saving makes the next AppSettings read see the new
            // value instead of the cached one, and so does every getter in this class.
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// A single instance built at type initialization with the loopback address. Every reader
        /// of LocalHost gets the same object reference unless the field is reassigned.
        /// </summary>
        public static NetworkAdapterInfo LocalHost = new NetworkAdapterInfo(NetType.LocalHost, "127.0.0.1");

        /// <summary>
        /// Maps numeric interface codes to display names. 99 stands apart from the 1 to 6 sequence
        /// as the "All" entry, so the table holds seven entries.
        /// </summary>
        public static Dictionary<uint, string> IntefaceType = new Dictionary<uint, string> { { 99, "All" }, { 1, "RS232" }, { 2, "USB Serial" }, { 3, "USB HID" }, { 4, "RS485" }, { 5, "Network" }, { 6, "Terminal" } };

        /// <summary>
        /// Holds the same 13 symbologies as BarCodeType plus an "All" entry. Keys are character
        /// byte values and lookups are case-sensitive: (byte)'d' finds "EAN/JAN-13" while (byte)'D'
        /// finds "EAN/JAN-8".
        /// </summary>
        public static Dictionary<byte, string> BarCodeTypePreSuff { get; set; } = new Dictionary<byte, string> { { System.Convert.ToByte('\x0099'), "All" }, { System.Convert.ToByte('a'), "Codabar" }, { System.Convert.ToByte('b'), "Code39" }, { System.Convert.ToByte('e'), "ITF25" }, { System.Convert.ToByte('i'), "Code93" }, { System.Convert.ToByte('j'), "Code128" }, { System.Convert.ToByte('I'), "GS1-128" }, { System.Convert.ToByte('c'), "UPC-A" }, { System.Convert.ToByte('d'), "EAN/JAN-13" }, { System.Convert.ToByte('D'), "EAN/JAN-8" }, { System.Convert.ToByte('r'), "PDF417" }, { System.Convert.ToByte('R'), "MicroPDF417" }, { System.Convert.ToByte('s'), "QR code" }, { System.Convert.ToByte('w'), "Data Matrix" } };

        /// <summary>
        /// The base table of 13 symbologies, with no "All" entry. A duplicate key in this or any
        /// other initializer here would throw during type initialization and make the whole class
        /// unusable.
        /// </summary>
        public static Dictionary<byte, string> BarCodeType { get; set; } = new Dictionary<byte, string>{ { System.Convert.ToByte('a'), "Codabar" }, { System.Convert.ToByte('b'), "Code39" }, { System.Convert.ToByte('e'), "ITF25" }, { System.Convert.ToByte('i'), "Code93" }, { System.Convert.ToByte('j'), "Code128" }, { System.Convert.ToByte('I'), "GS1-128" }, { System.Convert.ToByte('c'), "UPC-A" }, { System.Convert.ToByte('d'), "EAN/JAN-13" }, { System.Convert.ToByte('D'), "EAN/JAN-8" }, { System.Convert.ToByte('r'), "PDF417" }, { System.Convert.ToByte('R'), "MicroPDF417" }, { System.Convert.ToByte('s'), "QR code" }, { System.Convert.ToByte('w'), "Data Matrix" } };

        /// <summary>
        /// Holds the same 13 symbologies plus one entry whose name is an empty string, so a list
        /// bound to the names shows a blank item for that key.
        /// </summary>
        public static Dictionary<byte, string> _BarCodeType { get; set; } = new Dictionary<byte, string> { { System.Convert.ToByte('\x0011'), "" }, { System.Convert.ToByte('a'), "Codabar" }, { System.Convert.ToByte('b'), "Code39" }, { System.Convert.ToByte('e'), "ITF25" }, { System.Convert.ToByte('i'), "Code93" }, { System.Convert.ToByte('j'), "Code128" }, { System.Convert.ToByte('I'), "GS1-128" }, { System.Convert.ToByte('c'), "UPC-A" }, { System.Convert.ToByte('d'), "EAN/JAN-13" }, { System.Convert.ToByte('D'), "EAN/JAN-8" }, { System.Convert.ToByte('r'), "PDF417" }, { System.Convert.ToByte('R'), "MicroPDF417" }, { System.Convert.ToByte('s'), "QR code" }, { System.Convert.ToByte('w'), "Data Matrix" } };

        // 支持的码制类型-四合一版本
        public static Dictionary<byte, string> BarCodeTypeAll { get; set; } = new Dictionary<byte, string>{ { System.Convert.ToByte('a'), "Codabar" }, { System.Convert.ToByte('b'), "Code39" }, { System.Convert.ToByte('e'), "ITF25" }, { System.Convert.ToByte('i'), "Code93" }, { System.Convert.ToByte('j'), "Code128" }, { System.Convert.ToByte('I'), "GS1-128" }, { System.Convert.ToByte('c'), "UPC-A" }, { System.Convert.ToByte('d'), "EAN/JAN-13" }, { System.Convert.ToByte('D'), "EAN/JAN-8" }, { System.Convert.ToByte('r'), "PDF417" }, { System.Convert.ToByte('R'), "MicroPDF417" }, { System.Convert.ToByte('s'), "QR code" }, { System.Convert.ToByte('w'), "Data Matrix" }, { System.Convert.ToByte('0'), "All" }};

        // 支持的码制类型-四合一版本
        public static Dictionary<byte, string> BarCodeTypeAllOCR { get; set; } = new Dictionary<byte, string>{ { System.Convert.ToByte('a'), "Codabar" }, { System.Convert.ToByte('b'), "Code39" }, { System.Convert.ToByte('e'), "ITF25" }, { System.Convert.ToByte('i'), "Code93" }, { System.Convert.ToByte('j'), "Code128" }, { System.Convert.ToByte('I'), "GS1-128" }, { System.Convert.ToByte('c'), "UPC-A" }, { System.Convert.ToByte('d'), "EAN/JAN-13" }, { System.Convert.ToByte('D'), "EAN/JAN-8" }, { System.Convert.ToByte('r'), "PDF417" }, { System.Convert.ToByte('R'), "MicroPDF417" }, { System.Convert.ToByte('s'), "QR code" }, { System.Convert.ToByte('w'), "Data Matrix" }, { System.Convert.ToByte('0'), "All" }, { System.Convert.ToByte('O'), "OCR" }};

        /// <summary>
        /// Maps ASCII control-character mnemonics to their byte values: codes 0 to 31, DEL as 127,
        /// and here also SP as 32, for 34 entries in all.
        /// </summary>
        public static Dictionary<string, byte> InvisibleCharactersWithSpace = new Dictionary<string, byte>{ { "NUL", 0 }, { "SOH", 1 }, { "STX", 2 }, { "ETX", 3 }, { "EOT", 4 }, { "ENQ", 5 }, { "ACK", 6 }, { "BEL", 7 }, { "BS", 8 }, { "HT", 9 }, { "LF", 10 }, { "VT", 11 }, { "FF", 12 }, { "CR", 13 }, { "SO", 14 }, { "SI", 15 }, { "DLE", 16 }, { "DC1", 17 }, { "DC2", 18 }, { "DC3", 19 }, { "DC4", 20 }, { "NAK", 21 }, { "SYN", 22 }, { "ETB", 23 }, { "CAN", 24 }, { "EM", 25 }, { "SUB", 26 }, { "ESC", 27 }, { "FS", 28 }, { "GS", 29 }, { "RS", 30 }, { "US", 31 }, { "DEL", 127 }, { "SP", 32 } };

        /// <summary>
        /// Matches InvisibleCharactersWithSpace without SP, giving 33 entries.
        /// </summary>
        public static Dictionary<string, byte> InvisibleCharacters = new Dictionary<string, byte>{ { "NUL", 0 }, { "SOH", 1 }, { "STX", 2 }, { "ETX", 3 }, { "EOT", 4 }, { "ENQ", 5 }, { "ACK", 6 }, { "BEL", 7 }, { "BS", 8 }, { "HT", 9 }, { "LF", 10 }, { "VT", 11 }, { "FF", 12 }, { "CR", 13 }, { "SO", 14 }, { "SI", 15 }, { "DLE", 16 }, { "DC1", 17 }, { "DC2", 18 }, { "DC3", 19 }, { "DC4", 20 }, { "NAK", 21 }, { "SYN", 22 }, { "ETB", 23 }, { "CAN", 24 }, { "EM", 25 }, { "SUB", 26 }, { "ESC", 27 }, { "FS", 28 }, { "GS", 29 }, { "RS", 30 }, { "US", 31 }, { "DEL", 127 } };

        /// <summary>
        /// Matches InvisibleCharacters without NUL, giving 32 entries, so no zero byte can be
        /// chosen from this table.
        /// </summary>
        public static Dictionary<string, byte> InvisibleCharactersWithoutNull = new Dictionary<string, byte>{ { "SOH", 1 }, { "STX", 2 }, { "ETX", 3 }, { "EOT", 4 }, { "ENQ", 5 }, { "ACK", 6 }, { "BEL", 7 }, { "BS", 8 }, { "HT", 9 }, { "LF", 10 }, { "VT", 11 }, { "FF", 12 }, { "CR", 13 }, { "SO", 14 }, { "SI", 15 }, { "DLE", 16 }, { "DC1", 17 }, { "DC2", 18 }, { "DC3", 19 }, { "DC4", 20 }, { "NAK", 21 }, { "SYN", 22 }, { "ETB", 23 }, { "CAN", 24 }, { "EM", 25 }, { "SUB", 26 }, { "ESC", 27 }, { "FS", 28 }, { "GS", 29 }, { "RS", 30 }, { "US", 31 }, { "DEL", 127 } };
        // 读取配置重启重连时间
        public static int ReStartReconnectTime
        {
            get
            {
                int v;
                // Falls back to 90000 on missing or non-numeric text; any parsed integer, even a
                // negative one, is returned unchanged.
                if (int.TryParse(ConfigurationManager.AppSettings["ReStartReconnectTime"], out v))
                {
                    return v;
                }
                else
                {
                    return 90000;
                }
            }
        }
        //读取配置参数版本是否参与版本判断
        public static bool ParamsVerionControl
        {
            get
            {
                bool v;
                // Defaults to true, so version checking stays on unless the setting is "false" (in
                // any case). Text such as "0" does not turn it off.
                if (bool.TryParse(ConfigurationManager.AppSettings["ParamsVerionControl"], out v))
                {
                    return v;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 引擎固件相关版本限定
        /// </summary>
        //读取配置引擎固件是否参与版本判断
        public static bool ModuleVerionControl
        {
            get
            {
                bool v;
                // Follows the same rule as ParamsVerionControl: only a value that parses as false
                // disables the check.
                if (bool.TryParse(ConfigurationManager.AppSettings["ModuleVerionControl"], out v))
                {
                    return v;
                }
                else
                {
                    return true;
                }
            }
        }

        //读取配置引擎固件PLC版本起始值-X4Pro
        public static string ModulePLCSoftStartVersionX4Pro
        {
            get
            {
                // Returns the raw setting with no default. The AppSettings collection yields null
                // for a missing key, so callers must handle null, and the text is not validated as
                // a version here.
                string v = ConfigurationManager.AppSettings["ModulePLCSoftStartVersionX4Pro"];

                return v;
            }
        }

        //读取配置引擎固件PLC版本终止值-X4Pro
        public static string ModulePLCSoftEndVersionX4Pro
        {
            get
            {
                // Read independently of its start counterpart, so one end of the range can be set
                // while the other is null.
                string v = ConfigurationManager.AppSettings["ModulePLCSoftEndVersionX4Pro"];

                return v;
            }
        }

        //读取配置引擎固件PLC版本起始值-X4
        public static string ModulePLCSoftStartVersionX4
        {
            get
            {
                // Follows the same raw-read rule as the X4Pro pair but under separate keys, so the
                // two models can have different ranges.
                string v = ConfigurationManager.AppSettings["ModulePLCSoftStartVersionX4"];

                return v;
            }
        }

        //读取配置引擎固件PLC版本终止值-X4
        public static string ModulePLCSoftEndVersionX4
        {
            get
            {
                string v = ConfigurationManager.AppSettings["ModulePLCSoftEndVersionX4"];

                return v;
            }
        }

        //读取配置引擎固件脚本版本起始值-X4Pro
        public static string ModuleScriptSoftStartVersionX4Pro
        {
            get
            {
                // Script version bounds follow the same null-on-missing, unvalidated-string rule
                // as the PLC bounds.
                string v = ConfigurationManager.AppSettings["ModuleScriptSoftStartVersionX4Pro"];

                return v;
            }
        }

        //读取配置引擎固件脚本版本终止值-X4Pro
        public static string ModuleScriptSoftEndVersionX4Pro
        {
            get
            {
                string v = ConfigurationManager.AppSettings["ModuleScriptSoftEndVersionX4Pro"];

                return v;
            }
        }

        //读取配置引擎固件脚本版本起始值-X4
        public static string ModuleScriptSoftStartVersionX4
        {
            get
            {
                string v = ConfigurationManager.AppSettings["ModuleScriptSoftStartVersionX4"];

                return v;
            }
        }

        //读取配置引擎固件脚本版本终止值-X4
        public static string ModuleScriptSoftEndVersionX4
        {
            get
            {
                string v = ConfigurationManager.AppSettings["ModuleScriptSoftEndVersionX4"];

                return v;
            }
        }

        //读取配置功能固件握手版本起始值-X4Pro
        public static string FunctionHandshakingSoftStartVersionX4Pro
        {
            get
            {
                // Handshake version bounds. Like the other range getters it reads the current
                // setting on each get, so a Save of this key takes effect on the next read.
                string v = ConfigurationManager.AppSettings["FunctionHandshakingSoftStartVersionX4Pro"];

                return v;
            }
        }

        //读取配置功能固件握手版本终止值-X4Pro
        public static string FunctionHandshakingSoftEndVersionX4Pro
        {
            get
            {
                string v = ConfigurationManager.AppSettings["FunctionHandshakingSoftEndVersionX4Pro"];

                return v;
            }
        }

        //读取配置功能固件握手版本起始值-X4
        public static string FunctionHandshakingSoftStartVersionX4
        {
            get
            {
                string v = ConfigurationManager.AppSettings["FunctionHandshakingSoftStartVersionX4"];

                return v;
            }
        }

        //读取配置功能固件握手版本终止值-X4
        public static string FunctionHandshakingSoftEndVersionX4
        {
            get
            {
                string v = ConfigurationManager.AppSettings["FunctionHandshakingSoftEndVersionX4"];

                return v;
            }
        }

        //读取配置功能固件心跳版本起始值-X4Pro
        public static string FunctionHeartbeatSoftStartVersionX4Pro
        {
            get
            {
                // Heartbeat version bounds, again raw strings that may be null.
                string v = ConfigurationManager.AppSettings["FunctionHeartbeatSoftStartVersionX4Pro"];

                return v;
            }
        }

        //读取配置功能固件心跳版本终止值-X4Pro
        public static string FunctionHeartbeatSoftEndVersionX4Pro
        {
            get
            {
                string v = ConfigurationManager.AppSettings["FunctionHeartbeatSoftEndVersionX4Pro"];

                return v;
            }
        }

        //读取配置功能固件心跳版本起始值-X4
        public static string FunctionHeartbeatSoftStartVersionX4
        {
            get
            {
                string v = ConfigurationManager.AppSettings["FunctionHeartbeatSoftStartVersionX4"];

                return v;
            }
        }

        //读取配置功能固件心跳版本终止值-X4
        public static string FunctionHeartbeatSoftEndVersionX4
        {
            get
            {
                // The last of the range getters; like the others it returns exactly the stored
                // text, or null.
                string v = ConfigurationManager.AppSettings["FunctionHeartbeatSoftEndVersionX4"];

                return v;
            }
        }
    }
}
