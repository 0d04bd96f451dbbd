/*
 * Lists as dotted strings every IPv4 unicast address on adapters that are operational and of
 * Ethernet or Wi-Fi type. Loopback adapters, tunnels and adapters that are down are skipped.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace MiraLin.Communication
{
    class NetworkAdapterHelper
    {
        public static List<string> GetAvailableLoaclIPs()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            List<string> ips = new List<string>();
            foreach (NetworkInterface ni in nics)
            {
                IPInterfaceProperties adapterProperties = ni.GetIPProperties();

                if ((ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                    || ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) && ni.OperationalStatus == OperationalStatus.Up)
                {
                    UnicastIPAddressInformationCollection uniCast = adapterProperties.UnicastAddresses;
                    foreach (UnicastIPAddressInformation uni in uniCast)
                    {
                        //IPv4 
                        if (uni.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            // An adapter with several IPv4 addresses adds each of them, with no
                            // duplicate check. With no matching adapter the list is empty.
                            ips.Add(uni.Address.ToString());
                        }

                    }
                }
            }

            return ips;

        }
    }
}
