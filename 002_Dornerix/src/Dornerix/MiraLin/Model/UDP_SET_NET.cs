/*
 * Holds two network settings for a device: the address currently in use (netOld) and the one to
 * apply (netNew). Each setting has four IP octets, four netmask octets, four gateway octets and a
 * DHCP flag. Clone rebuilds both settings field by field into new NET_CONNECT objects, so editing
 * the copy leaves this instance unchanged. Equals compares the same thirteen fields of each
 * setting. Both methods ignore the reserved byRes bytes. Both also dereference netOld and netNew
 * without checks, so each must be assigned before either is called.
 */
using System.Runtime.InteropServices;
using Dornerix.MiraLin.Communication;

namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// Udp设置Ip地址类
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    [System.Serializable]
    public class UDP_SET_NET
    {
        /// <summary>
        /// 原始Ip地址
        /// </summary>
        public NET_CONNECT netOld { get; set; }
        /// <summary>
        /// 新的Ip地址
        /// </summary>
        public NET_CONNECT netNew { get; set; }
        /// <summary>
        /// Builds new NET_CONNECT instances rather than sharing references, so changes to the
        /// clone's netNew or netOld do not reach this object; a null netNew or netOld here throws
        /// NullReferenceException.
        /// </summary>
        public UDP_SET_NET Clone()
        {
            UDP_SET_NET test = new UDP_SET_NET();
            test.netNew = new NET_CONNECT();
            test.netNew.ipaddr1 = this.netNew.ipaddr1;
            test.netNew.ipaddr2 = this.netNew.ipaddr2;
            test.netNew.ipaddr3 = this.netNew.ipaddr3;
            test.netNew.ipaddr4 = this.netNew.ipaddr4;
            test.netNew.netmask1 = this.netNew.netmask1;
            test.netNew.netmask2 = this.netNew.netmask2;
            test.netNew.netmask3 = this.netNew.netmask3;
            test.netNew.netmask4 = this.netNew.netmask4;
            test.netNew.gateway1 = this.netNew.gateway1;
            test.netNew.gateway2 = this.netNew.gateway2;
            test.netNew.gateway3 = this.netNew.gateway3;
            test.netNew.gateway4 = this.netNew.gateway4;
            test.netNew.dhcp_mark = this.netNew.dhcp_mark;
            // Reserved bytes are not copied from the source; the clone gets a new zero-filled
            // three-byte array.
            test.netNew.byRes = new byte[3];
            test.netOld = new NET_CONNECT();
            test.netOld.ipaddr1 = this.netOld.ipaddr1;
            test.netOld.ipaddr2 = this.netOld.ipaddr2;
            test.netOld.ipaddr3 = this.netOld.ipaddr3;
            test.netOld.ipaddr4 = this.netOld.ipaddr4;
            test.netOld.netmask1 = this.netOld.netmask1;
            test.netOld.netmask2 = this.netOld.netmask2;
            test.netOld.netmask3 = this.netOld.netmask3;
            test.netOld.netmask4 = this.netOld.netmask4;
            test.netOld.gateway1 = this.netOld.gateway1;
            test.netOld.gateway2 = this.netOld.gateway2;
            test.netOld.gateway3 = this.netOld.gateway3;
            test.netOld.gateway4 = this.netOld.gateway4;
            test.netOld.dhcp_mark = this.netOld.dhcp_mark;
            // Same treatment as netNew: the old setting's reserved bytes are reset, not carried
            // over.
            test.netOld.byRes = new byte[3];
            return test;
        }

        /// <summary>
        /// Returns false for null or any object that is not a UDP_SET_NET; otherwise it is true
        /// only when all 26 compared fields match, and it ignores byRes.
        /// </summary>
        public override bool Equals(object obj)
        {
            UDP_SET_NET netObj = obj as UDP_SET_NET;
            if (netObj == null)
            {
                return false;
            }
            // The && chain stops at the first mismatch: two objects that differ only in
            // netOld.gateway4 evaluate every netNew field and then return false at that last octet
            // pair.
            return netObj.netNew.ipaddr1 == this.netNew.ipaddr1 &&
                netObj.netNew.ipaddr2 == this.netNew.ipaddr2 &&
                netObj.netNew.ipaddr3 == this.netNew.ipaddr3 &&
                netObj.netNew.ipaddr4 == this.netNew.ipaddr4 &&
                netObj.netNew.netmask1 == this.netNew.netmask1 &&
                netObj.netNew.netmask2 == this.netNew.netmask2 &&
                netObj.netNew.netmask3 == this.netNew.netmask3 &&
                netObj.netNew.netmask4 == this.netNew.netmask4 &&
                netObj.netNew.gateway1 == this.netNew.gateway1 &&
                netObj.netNew.gateway2 == this.netNew.gateway2 &&
                netObj.netNew.gateway3 == this.netNew.gateway3 &&
                netObj.netNew.gateway4 == this.netNew.gateway4 &&
                netObj.netNew.dhcp_mark == this.netNew.dhcp_mark &&

                netObj.netOld.ipaddr1 == this.netOld.ipaddr1 &&
                netObj.netOld.ipaddr2 == this.netOld.ipaddr2 &&
                netObj.netOld.ipaddr3 == this.netOld.ipaddr3 &&
                netObj.netOld.ipaddr4 == this.netOld.ipaddr4 &&
                netObj.netOld.netmask1 == this.netOld.netmask1 &&
                netObj.netOld.netmask2 == this.netOld.netmask2 &&
                netObj.netOld.netmask3 == this.netOld.netmask3 &&
                netObj.netOld.netmask4 == this.netOld.netmask4 &&
                netObj.netOld.gateway1 == this.netOld.gateway1 &&
                netObj.netOld.gateway2 == this.netOld.gateway2 &&
                netObj.netOld.gateway3 == this.netOld.gateway3 &&
                netObj.netOld.gateway4 == this.netOld.gateway4 &&
                netObj.netOld.dhcp_mark == this.netOld.dhcp_mark;
        }

    }

}
