/*
 * Wraps a device's raw DEVICE_INFO record for the device list, decoding its fixed-size ASCII byte
 * fields into text and numbers on every read. Only UserName is copied at construction, and
 * IsConnected is runtime state. The other properties read the current Device, so replacing Device
 * updates them but raises no change notification. Type is found by matching the normalised name,
 * and then the model, against every DeviceType name.
 */
using System;
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;
using Newtonsoft.Json;

namespace QuabeRex.Models
{
    /// <summary>
    /// 设备列表中的一台设备。Device 保存设备应答的 DEVICE_INFO（含设备 IP 与本机网卡 IP），
    /// 版本、类型、图像尺寸每次读取时由 Device 算出，因此刷新 Device 后即为新值。
    /// 折叠设备列表以 JSON 保存到 Groupdevices.json。
    /// </summary>
    public class DeviceInfoModel : ObservableObject
    {
        public DeviceInfoModel(DEVICE_INFO device)
        {
            Device = device;
            // Set once here; later changes to Device.DeviceName leave it as it was.
            UserName = Text(device.DeviceName);
        }

        public DEVICE_INFO Device { get; set; }

        /// <summary>
        /// 设备 IP
        /// </summary>
        public string DeviceIP => Device.Ip;

        /// <summary>
        /// 发现设备的本机网卡 IP
        /// </summary>
        public string LocalIP => Device.Loaclip;

        /// <summary>
        /// 设备名称，默认为设备自报的名称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 设备类型：设备名称（其次设备型号）中所含的最长的 DeviceType 名称（不计大小写、空格、"-"、"_"），
        /// 都不含时为 Unknow
        /// </summary>
        public DeviceType Type
        {
            get
            {
                DeviceType type = Match(Text(Device.DeviceName));
                // The model is consulted only when the name matches no type.
                return type != DeviceType.Unknow ? type : Match(Text(Device.DeviceMode));
            }
        }

        /// <summary>
        /// 显示用的类型文本：识别出的类型名，未识别时为设备名称
        /// </summary>
        public string DisplayType => Type != DeviceType.Unknow ? Type.ToString() : Text(Device.DeviceName);

        public string SoftwareVersion => Text(Device.SoftVersion);

        public string SystemVersion => Text(Device.SystemVersion);

        /// <summary>
        /// 图像宽（设备以 ASCII 数字上报），无法解析时为 0
        /// </summary>
        public int ImageWidth => Number(Device.ImageWidth);

        public int ImageHeight => Number(Device.ImageHeight);

        private bool isConnected;
        /// <summary>
        /// 是否已连接（运行时状态，不保存）
        /// </summary>
        [JsonIgnore]
        public bool IsConnected
        {
            get => isConnected;
            set => SetProperty(ref isConnected, value);
        }

        /// <summary>
        /// 同一网卡下的同一设备 IP 即同一设备
        /// </summary>
        public bool IsSame(DeviceInfoModel other)
        {
            // Both the local IP and the device IP must match, so one device seen through two
            // adapters counts as two entries.
            return other != null && other.LocalIP == LocalIP && other.DeviceIP == DeviceIP;
        }

        public override string ToString()
        {
            return UserName + "[" + DeviceIP + "]";
        }

        private static string Text(byte[] bytes)
        {
            // Trailing NUL padding is cut before whitespace is trimmed, e.g. "V1.2\0\0" gives
            // "V1.2"; null gives "".
            return bytes == null ? "" : Encoding.ASCII.GetString(bytes).TrimEnd('\0').Trim();
        }

        private static int Number(byte[] bytes)
        {
            int value;
            // An empty or non-numeric field such as "" or "12a" gives 0.
            return int.TryParse(Text(bytes), out value) ? value : 0;
        }

        private static DeviceType Match(string name)
        {
            string key = Plain(name);
            DeviceType found = DeviceType.Unknow;
            int length = 0;
            if (key.Length == 0) return found;
            foreach (DeviceType type in Enum.GetValues(typeof(DeviceType)))
            {
                string typeKey = Plain(type.ToString());
                // The longest match wins. On equal lengths the earlier enum value stays, because
                // the comparison is strict. For example, if type keys of length 3 and 5 both occur
                // in the key, the length-5 type is returned.
                if (type != DeviceType.Unknow && typeKey.Length > length && key.Contains(typeKey))
                {
                    found = type;
                    length = typeKey.Length;
                }
            }
            return found;
        }

        private static string Plain(string text)
        {
            // Normalising both sides makes "ab-c", "AB C" and "abc" compare alike.
            return text.ToLowerInvariant().Replace(" ", "").Replace("-", "").Replace("_", "");
        }
    }
}
