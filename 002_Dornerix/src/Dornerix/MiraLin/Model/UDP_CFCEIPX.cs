/*
 * Pairs an old and a new network configuration under the JSON keys old_net and new_net. It
 * provides a field-by-field copy and a value comparison over the same four fields of each side.
 */
using Newtonsoft.Json;
using System;

namespace Dornerix.MiraLin.Model
{
    [Serializable]
    public class UDP_CFCEIPX
    {
        [JsonProperty(PropertyName = "old_net")]
        public NET_CFCEIPX netOld { get; set; }//旧网络配置

        [JsonProperty(PropertyName = "new_net")]
        public NET_CFCEIPX netNew { get; set; }//新网络配置

        /// <summary>
        /// deep copy
        /// </summary>
        /// <returns></returns>
        public UDP_CFCEIPX Clone()
        {
            // Builds new NET_CFCEIPX objects for both sides and copies ipaddr, netmask, gateway
            // and dhcp_mark. Each byRes gets a fresh zeroed three-byte array instead of the source
            // contents, and netNew and netOld must both be non-null on the source.
            UDP_CFCEIPX udp = new UDP_CFCEIPX();
            udp.netNew = new NET_CFCEIPX();
            udp.netNew.ipaddr = this.netNew.ipaddr;
            udp.netNew.netmask = this.netNew.netmask;
            udp.netNew.gateway = this.netNew.gateway;
            udp.netNew.dhcp_mark = this.netNew.dhcp_mark;
            udp.netNew.byRes = new byte[3];
            udp.netOld = new NET_CFCEIPX();
            udp.netOld.ipaddr = this.netOld.ipaddr;
            udp.netOld.netmask = this.netOld.netmask;
            udp.netOld.gateway = this.netOld.gateway;
            udp.netOld.dhcp_mark = this.netOld.dhcp_mark;
            udp.netOld.byRes = new byte[3];
            return udp;
        }

        //重写相等方法
        public override bool Equals(object obj)
        {
            // The as cast yields null for null or any non-UDP_CFCEIPX argument, so those return
            // false before any field is read.
            UDP_CFCEIPX config = obj as UDP_CFCEIPX;
            if (config == null)
                return false;

            // Compares the same four fields on both sides and leaves byRes out, so objects that
            // differ only in byRes compare equal; netNew and netOld must be non-null on both
            // objects.
            bool equal = (
                ( 
                config.netNew.ipaddr == this.netNew.ipaddr && 
                config.netNew.netmask == this.netNew.netmask && 
                config.netNew.gateway == this.netNew.gateway &&
                config.netNew.dhcp_mark == this.netNew.dhcp_mark
                )
                && (
                config.netOld.ipaddr == this.netOld.ipaddr &&
                config.netOld.netmask == this.netOld.netmask &&
                config.netOld.gateway == this.netOld.gateway &&
                config.netOld.dhcp_mark == this.netOld.dhcp_mark)
                );
            return equal;
        }
    }
}
