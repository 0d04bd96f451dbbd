/*
 * Lists local IPv4 addresses on network interfaces that are up and are either Ethernet or Wi-Fi.
 * The addresses come back as plain strings or as NetworkAdapterInfo objects, which also record the
 * interface type. NetworkAdapterInfo derives from CommunicationInterface, and its IsEquals lets
 * callers tell whether two interface nodes refer to the same adapter.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace UpdataDevice.Communication
{
    class NetworkAdapterHelper
    {
        /// <summary>
        /// 获取本机可用的网络适配器
        /// </summary>
        /// <returns></returns>
        public static  List<string> GetAvailableLoaclIPs()
        {
            IPGlobalProperties computerProperties = IPGlobalProperties.GetIPGlobalProperties();
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            List<string> list = new List<string>();
            foreach (NetworkInterface adapter in nics)
            {
                IPInterfaceProperties properties = adapter.GetIPProperties();
                // Keeps only Ethernet and 802.11 wireless interfaces whose operational status is
                // Up. Loopback, tunnel and inactive adapters are dropped, so the result is an
                // empty list on a machine with no active link.
                if ((adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet || adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) && (adapter.OperationalStatus == OperationalStatus.Up))
                {
                    UnicastIPAddressInformationCollection listips = properties.UnicastAddresses;
                    foreach (UnicastIPAddressInformation address in listips)
                    {
                        // Only IPv4 unicast addresses are kept and IPv6 addresses are skipped. An
                        // adapter with several IPv4 addresses yields one entry per address.
                        if(address.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        list.Add(address.Address.ToString());
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// 获取可用的网络适配器对象的详细信息，包括网络类型、ipv4地址
        /// </summary>
        /// <returns></returns>
        public static List<NetworkAdapterInfo> GetAvailableNetworkAdapter()
        {
            IPGlobalProperties computerProperties = IPGlobalProperties.GetIPGlobalProperties();
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            List<NetworkAdapterInfo> list = new List<NetworkAdapterInfo>();
            foreach (NetworkInterface adapter in nics)
            {
                IPInterfaceProperties properties = adapter.GetIPProperties();
                if ((adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                    adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) &&
                    (adapter.OperationalStatus == OperationalStatus.Up))
                {
                    UnicastIPAddressInformationCollection listips = properties.UnicastAddresses;
                    foreach (UnicastIPAddressInformation address in listips)
                    {
                        // The interface type is reduced to two cases. Ethernet maps to
                        // NetworkCable. The only other type that passes the filter, Wireless80211,
                        // maps to Wifi.
                        if (address.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)//IPv4
                            list.Add(new NetworkAdapterInfo(adapter.NetworkInterfaceType== NetworkInterfaceType.Ethernet? NetType.NetworkCable:NetType.Wifi, address.Address.ToString()));
                    }
                }
            }
            return list;
        }
    }

    /// <summary>
    /// 通信接口（设备列表中的接口节点：网卡、串口）
    /// </summary>
    public abstract class CommunicationInterface
    {
        /// <summary>
        /// 是否为同一接口
        /// </summary>
        public abstract bool IsEquals(CommunicationInterface other);
    }

    /// <summary>
    /// One local adapter, identified by its IPv4 address and tagged with a cable or Wi-Fi type.
    /// </summary>
    public class NetworkAdapterInfo : CommunicationInterface
    {
        public NetworkAdapterInfo(NetType netType, string iPV4)
        {
            NetType = netType;
            IPV4 = iPV4;
        }
        public NetType NetType { get; set; }
        public string IPV4 { get; set; }

        /// <summary>
        /// 同一 IPv4 地址即同一网卡
        /// </summary>
        public override bool IsEquals(CommunicationInterface other)
        {
            // NetType is not compared: two entries with the same IPV4 but different types count as
            // equal. Any other CommunicationInterface subclass is never equal.
            return other is NetworkAdapterInfo adapter && adapter.IPV4 == IPV4;
        }

        public override string ToString()
        {
            // Returns the NetType name followed by the address in square brackets.
            return this.NetType.ToString() + "[" + this.IPV4 + "]";
        }
    }
}
