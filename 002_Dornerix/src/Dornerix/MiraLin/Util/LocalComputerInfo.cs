/*
 * Records, keyed by adapter description, one IPv4 unicast address for each operational Ethernet or
 * Wi-Fi adapter, storing it in the instance's dictionary.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Dornerix.MiraLin.Util
{
    class LocalComputerInfo
    {
        /// <summary>
        /// Keyed by NetworkInterface.Description; entries stay from one call of GetNetworkInfo to
        /// the next.
        /// </summary>
        Dictionary<string, UnicastIPAddressInformation> keyValuePairs = new Dictionary<string, UnicastIPAddressInformation>();

        public void GetNetworkInfo()
        {

            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();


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
                            // Only the first IPv4 address seen for a description is kept.
                            // ContainsKey also stops Add from throwing on a repeat call or when
                            // adapters share a description.
                            if (!keyValuePairs.ContainsKey(ni.Description))
                                keyValuePairs.Add(ni.Description, uni);
                        }

                    }
                }
                else
                {
                    continue;
                }

            }
        }
    }
}
