/*
 * Lets a user edit a device's IPv4 address and subnet mask one octet at a time and turns the edit
 * into a JSON request. The constructor parses the local and device addresses into Union values and
 * saves the starting address and mask as integers. The IP1–IP4 and M1–M4 properties bind to single
 * bytes of those Unions. ModifyIP pairs the saved values with the edited ones and passes the JSON
 * to SendMessageEvent handlers.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Dornerix.MiraLin.Model;
using QuabeRex.Views;
using System;
using System.Net;
using System.Runtime.InteropServices;

namespace QuabeRex.ViewModels
{
    internal class ModfiyIPViewModel:ObservableObject
    {
        private ModfiyIPWindow view;
        /// <summary>
        /// Integer copies taken before any edit, so the request can name the device's current
        /// settings.
        /// </summary>
        private UInt32 oldip,oldmask;

        /// <summary>
        /// Raised with the edited device address as text and the JSON payload; nothing is sent if
        /// no handler is attached.
        /// </summary>
        public event Action<string, string> SendMessageEvent;

        public ModfiyIPViewModel(ModfiyIPWindow modfiyIPWindow,string netIP,string oldIP)
        {
            // Each string must parse as an IP address, or IPAddress.Parse throws; the mask starts
            // at 255.255.255.0.
            LocalIP = new Union(netIP);
            DeviceIP = new Union(oldIP);
            DeviceMask = new Union("255.255.255.0");
            oldip = DeviceIP.i;
            oldmask = DeviceMask.i;
            view = modfiyIPWindow;
        }

        private Union localIP;
        public Union LocalIP
        {
            get { return localIP; }
            set { localIP = value; OnPropertyChanged(nameof(LocalIP)); }
        }

        private Union deviceIP;

        public Union DeviceIP
        {
            get { return deviceIP; }
            set { deviceIP = value; OnPropertyChanged(nameof(DeviceIP)); }
        }

        private Union deviceMask;

        public Union DeviceMask
        {
            get { return deviceMask; }
            set { deviceMask = value; OnPropertyChanged(nameof(DeviceMask)); }
        }

        public byte IP1
        {
            // Union is a struct, so writing through the field changes the stored deviceIP in
            // place; only the IP1 notification is raised.
            get => deviceIP.b0;
            set { deviceIP.b0 = value; OnPropertyChanged(nameof(IP1)); }
        }
        public byte IP2
        {
            get => deviceIP.b1;
            set { deviceIP.b1 = value; OnPropertyChanged(nameof(IP2)); }
        }
        public byte IP3
        {
            get => deviceIP.b2;
            set { deviceIP.b2 = value; OnPropertyChanged(nameof(IP3)); }
        }
        public byte IP4
        {
            get => deviceIP.b3;
            set { deviceIP.b3 = value; OnPropertyChanged(nameof(IP4)); }
        }
        
        public byte M1
        {
            get => deviceMask.b0;
            set { deviceMask.b0 = value; OnPropertyChanged(nameof(M1)); }
        }
        public byte M2
        {
            get => deviceMask.b1;
            set { deviceMask.b1 = value; OnPropertyChanged(nameof(M2)); }
        }
        public byte M3
        {
            get => deviceMask.b2;
            set { deviceMask.b2 = value; OnPropertyChanged(nameof(M3)); }
        }
        public byte M4
        {
            get => deviceMask.b3;
            set { deviceMask.b3 = value; OnPropertyChanged(nameof(M4)); }
        }

        public string SuggestIPLower => localIP.ToLowerString();
        public string SuggestIPUpper => localIP.ToUpperString();

        private RelayCommand<object> cMDModifyIP;

        public RelayCommand<object> CMDModifyIP =>
            cMDModifyIP == null ? (cMDModifyIP = new RelayCommand<object>(ModifyIP, CanModifyIP)) : cMDModifyIP;

        /// <summary>
        /// Always returns true, so the command is never disabled.
        /// </summary>
        private bool CanModifyIP(object obj)
        {
            return true;
        }

        private void ModifyIP(object obj)
        {
            UDP_CFCEIPX UDP_CFCEIPX = new UDP_CFCEIPX();
            UDP_CFCEIPX.netOld = new NET_CFCEIPX(oldip,oldmask, 0, 0);
            UDP_CFCEIPX.netNew = new NET_CFCEIPX(deviceIP.i, deviceMask.i, 0,0);

            string s = JsonConvert.SerializeObject(UDP_CFCEIPX);
            // The target is the edited address, formatted from the same integer placed in netNew.
            SendMessageEvent?.Invoke(deviceIP.ToString(), s);
        }
    }

    /// <summary>
    /// Overlays four bytes on one 32-bit integer: b0 shares offset 0 with the lowest-order byte of
    /// i. On a little-endian machine, bytes 192,168,1,10 give i = 0x0A01A8C0, which IPAddress(long)
    /// reads back as 192.168.1.10.
    /// </summary>
    [StructLayout(LayoutKind.Explicit,Size =4)]
    public struct Union
    {
        public Union(string ip)
        {
            // Assigning default first gives every field a value, as a struct constructor needs,
            // before the bytes are written; only the first four address bytes are used.
            this = default(Union);
            var ipnumber = IPAddress.Parse(ip).GetAddressBytes();
            b0 = ipnumber[0];
            b1 = ipnumber[1];
            b2 = ipnumber[2];
            b3 = ipnumber[3];
        }
        /// <summary>
        /// Copies bytes the same way as the constructor, but returns only the combined integer.
        /// </summary>
        internal static uint ip2int(string ip)
        {
            var ipnumber = IPAddress.Parse(ip).GetAddressBytes();
            Union u = new Union();
            u.b0 = ipnumber[0];
            u.b1 = ipnumber[1];
            u.b2 = ipnumber[2];
            u.b3 = ipnumber[3];
            return u.i;
        }

        [FieldOffset(0)]
        public byte b0;
        [FieldOffset(1)]
        public byte b1;
        [FieldOffset(2)]
        public byte b2;
        [FieldOffset(3)]
        public byte b3;
        [FieldOffset (0)]
        public UInt32 i;

        public override string ToString()
        {
            var ip = new IPAddress(i);
            return ip.ToString();
        }

        public string ToLowerString()
        {
            var ip = new IPAddress(new byte[] { b0, b1, b2,2 });
            return ip.ToString();
        }

        public string ToUpperString()
        {
            var ip = new IPAddress(new byte[] { b0, b1, b2,254 });
            return ip.ToString();
        }
    }
}
