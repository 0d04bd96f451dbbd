/*
 * Holds one IPv4 network setting (address, subnet mask and gateway, each as four separate bytes)
 * plus a DHCP flag and a three-byte reserved array. These are laid out sequentially with one-byte
 * packing for native marshaling. Values come in through the thirteen-argument constructor or the
 * per-byte properties, which read and write the private fields directly.
 */
using System;
using System.Runtime.InteropServices;

namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// 网络配置
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public class NET_CONNECT
    {
        /// <summary>
        /// Declaration order of these fields is the marshaled order. With Pack = 1 the thirteen
        /// bytes sit back to back and byRes follows, giving 16 bytes in all, so reordering or
        /// retyping any field changes the native layout.
        /// </summary>
        private byte _ipaddr1, _ipaddr2, _ipaddr3, _ipaddr4;
        private byte _netmask1, _netmask2, _netmask3, _netmask4;
        private byte _gateway1, _gateway2, _gateway3, _gateway4;
        private byte _dhcp_mark;

        /// <summary>
        /// Marshaled inline as exactly three bytes; neither constructor assigns it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] byRes;

        public byte ipaddr1 { get => _ipaddr1; set => _ipaddr1 = value; }
        public byte ipaddr2 { get => _ipaddr2; set => _ipaddr2 = value; }
        public byte ipaddr3 { get => _ipaddr3; set => _ipaddr3 = value; }
        public byte ipaddr4 { get => _ipaddr4; set => _ipaddr4 = value; }
        public byte netmask1 { get => _netmask1; set => _netmask1 = value; }
        public byte netmask2 { get => _netmask2; set => _netmask2 = value; }
        public byte netmask3 { get => _netmask3; set => _netmask3 = value; }
        public byte netmask4 { get => _netmask4; set => _netmask4 = value; }
        public byte gateway1 { get => _gateway1; set => _gateway1 = value; }
        public byte gateway2 { get => _gateway2; set => _gateway2 = value; }
        public byte gateway3 { get => _gateway3; set => _gateway3 = value; }
        public byte gateway4 { get => _gateway4; set => _gateway4 = value; }
        public byte dhcp_mark { get => _dhcp_mark; set => _dhcp_mark = value; }

        public NET_CONNECT()
        {

        }

        /// <summary>
        /// Arguments map one to one onto the properties of the same names, in the same order as the
        /// backing fields.
        /// </summary>
        public NET_CONNECT(byte ipaddr1, byte ipaddr2, byte ipaddr3, byte ipaddr4, byte netmask1, byte netmask2, byte netmask3, byte netmask4, byte gateway1, byte gateway2, byte gateway3, byte gateway4, byte dhcp_mark)
        {
            this.ipaddr1 = ipaddr1;
            this.ipaddr2 = ipaddr2;
            this.ipaddr3 = ipaddr3;
            this.ipaddr4 = ipaddr4;
            this.netmask1 = netmask1;
            this.netmask2 = netmask2;
            this.netmask3 = netmask3;
            this.netmask4 = netmask4;
            this.gateway1 = gateway1;
            this.gateway2 = gateway2;
            this.gateway3 = gateway3;
            this.gateway4 = gateway4;
            this.dhcp_mark = dhcp_mark;
        }
    }
}
