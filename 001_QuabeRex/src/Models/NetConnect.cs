/*
 * Holds an address, netmask and gateway as 32-bit integers, plus a DHCP flag, and exposes each
 * integer as four bindable byte properties. The byte properties split and patch the integer
 * through BitConverter, so byte 0 follows the machine's byte order. On a little-endian machine,
 * index 0 is the least significant byte. Setting a whole integer raises events for all four of its
 * byte properties. Setting one byte property raises only that property's own name.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace QuabeRex.Models
{
    public class NetConnect : ObservableObject
    {
        private uint ipaddr;
        private uint netmask;
        private uint gateway;
        private byte dhcpmark;
        /// <summary>
        /// ip1 to ip4 are refreshed on each read and are not an independent source; ipaddr remains
        /// the stored value.
        /// </summary>
        private byte ip1;
        private byte ip2;
        private byte ip3;
        private byte ip4;

        public uint Ipaddr
        {
            get
            {
                return ipaddr;
            }
            set
            {
                ipaddr = value;
                // The four byte views are derived from ipaddr, so they are told to re-read after
                // the whole address changes.
                OnPropertyChanged("Ipaddr");
                OnPropertyChanged("IP1");
                OnPropertyChanged("IP2");
                OnPropertyChanged("IP3");
                OnPropertyChanged("IP4");
            }
        }

        public uint Netmask
        {
            get
            {
                return netmask;
            }
            set
            {
                netmask = value;
                OnPropertyChanged("Netmask");
                OnPropertyChanged("Netmask1");
                OnPropertyChanged("Netmask2");
                OnPropertyChanged("Netmask3");
                OnPropertyChanged("Netmask4");
            }
        }

        public uint Gateway
        {
            get
            {
                return gateway;
            }
            set
            {
                gateway = value;
                OnPropertyChanged("Gateway");
                OnPropertyChanged("Gateway1");
                OnPropertyChanged("Gateway2");
                OnPropertyChanged("Gateway3");
                OnPropertyChanged("Gateway4");
            }
        }

        public byte Dhcpmark
        {
            get
            {
                return dhcpmark;
            }
            set
            {
                dhcpmark = value;
                OnPropertyChanged("Dhcpmark");
            }
        }

        /// <summary>
        /// On a little-endian machine, an Ipaddr of 0x0A0B0C0D reads as IP1 = 13 (0x0D) and IP4 =
        /// 10 (0x0A).
        /// </summary>
        public byte IP1
        {
            get
            {
                ip1 = UInt32Tobyte(ipaddr, 0);
                return ip1;
            }
            // Only one byte of ipaddr is replaced, and the other three keep their values. The
            // event names only IP1, so a view bound to Ipaddr is not refreshed by this change.
            set
            {
                ip1 = value;
                ipaddr = ChangeUInt32(ipaddr, ip1, 0);
                OnPropertyChanged("IP1");
            }
        }
        public byte IP2
        {
            get
            {
                ip2 = UInt32Tobyte(ipaddr, 1);
                return ip2;
            }
            set
            {
                ip2 = value;
                ipaddr = ChangeUInt32(ipaddr, ip2, 1);
                OnPropertyChanged("IP2");
            }
        }
        public byte IP3
        {
            get
            {
                ip3 = UInt32Tobyte(ipaddr, 2);
                return ip3;
            }
            set
            {
                ip3 = value;
                ipaddr = ChangeUInt32(ipaddr, ip3, 2);
                OnPropertyChanged("IP3");
            }
        }
        public byte IP4
        {
            get
            {
                ip4 = UInt32Tobyte(ipaddr, 3);
                return ip4;
            }
            set
            {
                ip4 = value;
                ipaddr = ChangeUInt32(ipaddr, ip4, 3);
                OnPropertyChanged("IP4");
            }
        }

        /// <summary>
        /// Netmask and gateway bytes have no backing fields and read straight from the stored
        /// integer.
        /// </summary>
        public byte Netmask1
        {
            get
            {
                return UInt32Tobyte(netmask, 0);
            }
            // Patches one byte of netmask and raises only this name, not Netmask.
            set
            {
                netmask = ChangeUInt32(netmask, value, 0);
                OnPropertyChanged("Netmask1");
            }
        }
        public byte Netmask2
        {
            get
            {
                return UInt32Tobyte(netmask, 1);
            }
            set
            {
                netmask = ChangeUInt32(netmask, value, 1);
                OnPropertyChanged("Netmask2");
            }
        }
        public byte Netmask3
        {
            get
            {
                return UInt32Tobyte(netmask, 2);
            }
            set
            {
                netmask = ChangeUInt32(netmask, value, 2);
                OnPropertyChanged("Netmask3");
            }
        }
        public byte Netmask4
        {
            get
            {
                return UInt32Tobyte(netmask, 3);
            }
            set
            {
                netmask = ChangeUInt32(netmask, value, 3);
                OnPropertyChanged("Netmask4");
            }
        }

        public byte Gateway1
        {
            get
            {
                return UInt32Tobyte(gateway, 0);
            }
            // Patches one byte of gateway and raises only this name, not Gateway.
            set
            {
                gateway = ChangeUInt32(gateway, value, 0);
                OnPropertyChanged("Gateway1");
            }
        }
        public byte Gateway2
        {
            get
            {
                return UInt32Tobyte(gateway, 1);
            }
            set
            {
                gateway = ChangeUInt32(gateway, value, 1);
                OnPropertyChanged("Gateway2");
            }
        }
        public byte Gateway3
        {
            get
            {
                return UInt32Tobyte(gateway, 2);
            }
            set
            {
                gateway = ChangeUInt32(gateway, value, 2);
                OnPropertyChanged("Gateway3");
            }
        }
        public byte Gateway4
        {
            get
            {
                return UInt32Tobyte(gateway, 3);
            }
            set
            {
                gateway = ChangeUInt32(gateway, value, 3);
                OnPropertyChanged("Gateway4");
            }
        }

        /// <summary>
        /// index must be 0 to 3, because BitConverter yields four bytes for a uint. Any other index
        /// throws IndexOutOfRangeException.
        /// </summary>
        private byte UInt32Tobyte(uint num, int index)
        {
            byte[] buffer = BitConverter.GetBytes(num);
            return buffer[index];
        }
        /// <summary>
        /// The method splits the integer into bytes, replaces one, and rebuilds it in the same byte
        /// order. For example, on a little-endian machine, ChangeUInt32(0x11223344, 0xAA, 1) turns
        /// [44,33,22,11] into [44,AA,22,11] and returns 0x1122AA44.
        /// </summary>
        private uint ChangeUInt32(uint num, byte mvalue, int index)
        {
            byte[] buffer = BitConverter.GetBytes(num);
            buffer[index] = mvalue;
            return BitConverter.ToUInt32(buffer, 0);
        }
    }
}
