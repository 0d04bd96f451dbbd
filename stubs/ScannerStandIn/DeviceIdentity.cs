// Stand-in for the scanner device (a device, not a rebuilt SDK): who a stand-in device says it
// is. It answers nothing itself; its DEVICE_INFO bytes are what the device sends in the SRDVICE
// and SDPOBRD replies (new protocol) and in the 0x2313 search reply (old protocol).
// DEVICE_INFO layout, 338 bytes: ASCII, each field zero-padded to its fixed size, in
// this order: DornerixName[12] DeviceMac1[18] BarCodeValue[60] DeviceName[32] DeviceId[32]
// Labelcode[32] Customer[32] DeviceMode[32] HardVersion[6] SoftVersion[19] SeriesNo[32]
// SystemVersion[19] ImageWidth[6] ImageHeight[6]; width and height are six ASCII
// digits, zero-left-padded ("000640").
using System;
using System.Text;

namespace ScannerStandIn
{
    public sealed class DeviceIdentity
    {
        /// <summary>Total size of the DEVICE_INFO bytes.</summary>
        public const int InfoSize = 338;

        public DeviceIdentity() { }

        public DeviceIdentity(string deviceName, string ip)
        {
            DeviceName = deviceName;
            Ip = ip;
            byte[] b = System.Net.IPAddress.Parse(ip).GetAddressBytes();
            Mac = string.Format("02:00:{0:X2}:{1:X2}:{2:X2}:{3:X2}", b[0], b[1], b[2], b[3]);
            SeriesNo = "SN-" + deviceName;
        }

        /// <summary>Address the device answers from (must be 127.x.x.x in tests).</summary>
        public string Ip { get; set; } = "127.0.0.1";
        /// <summary>First field (DornerixName in the SDK).</summary>
        public string BrandName { get; set; } = "STANDIN";
        public string Mac { get; set; } = "02:00:00:00:00:01";
        public string BarCodeValue { get; set; } = "";
        public string DeviceName { get; set; } = "StandIn-1";
        public string DeviceId { get; set; } = "ID0001";
        public string LabelCode { get; set; } = "LB0001";
        public string Customer { get; set; } = "Test";
        /// <summary>Model text (DeviceMode in the SDK).</summary>
        public string DeviceMode { get; set; } = "SI-100";
        public string HardVersion { get; set; } = "H1.0";
        public string SoftVersion { get; set; } = "V04.00.08";
        public string SeriesNo { get; set; } = "SN00000001";
        public string SystemVersion { get; set; } = "V01.00.00";
        public int ImageWidth { get; set; } = 640;
        public int ImageHeight { get; set; } = 480;

        /// <summary>The 338 DEVICE_INFO bytes, computed from the current values.</summary>
        public byte[] ToBytes()
        {
            byte[] info = new byte[InfoSize];
            int at = 0;
            void Put(string value, int size)
            {
                byte[] b = Encoding.ASCII.GetBytes(value ?? "");
                Array.Copy(b, 0, info, at, Math.Min(b.Length, size));
                at += size;
            }
            Put(BrandName, 12);
            Put(Mac, 18);
            Put(BarCodeValue, 60);
            Put(DeviceName, 32);
            Put(DeviceId, 32);
            Put(LabelCode, 32);
            Put(Customer, 32);
            Put(DeviceMode, 32);
            Put(HardVersion, 6);
            Put(SoftVersion, 19);
            Put(SeriesNo, 32);
            Put(SystemVersion, 19);
            Put(ImageWidth.ToString("D6"), 6);
            Put(ImageHeight.ToString("D6"), 6);
            return info;
        }
    }
}
