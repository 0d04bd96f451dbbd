/*
 * Groups one network setting set and three serial setting sets (USB, 232 and 485) that map to the
 * device configuration. SetParams copies fields out of a CommunityConfig into the child objects.
 * GetParams writes the same fields back into the communityLib of a caller-supplied DeviceConfig.
 * Image flattens the network and the two wired serial sets into a tagged text string and renders
 * it through GenCodeViewModel. The child objects are created when the instance is built, so all
 * three methods can run at once without null checks unless a property is replaced with null.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;
using QuabeRex.ViewModels;
using System.Windows.Media;

namespace QuabeRex.Models
{
    public class DeviceConnectParams : ObservableObject
    {
        /// <summary>
        /// These wrappers raise no change event. Replacing a child object does not refresh views
        /// bound through this class, while edits made inside a child still notify through that
        /// child.
        /// </summary>
        public NetConnect NetConnPara { get => netConnPara; set => netConnPara = value; }
        public COMConnect USBConnPara { get => usbConnPara; set => usbConnPara = value; }
        public COMConnect ComConnPara232 { get => comConnPara232; set => comConnPara232 = value; }
        public COMConnect ComConnPara485 { get => comConnPara485; set => comConnPara485 = value; }

        /// <summary>
        /// Each assignment goes through the child's setter, so every copied field raises its own
        /// change event. The USB block copies four fields and has no flow-control field. Only the
        /// 232 and 485 blocks carry FlowCtl.
        /// </summary>
        internal void SetParams(CommunityConfig communityLib)
        {
            NetConnPara.Ipaddr = communityLib.DEVICE_CONNECT_NET_CONNECT_ipaddr;
            NetConnPara.Netmask = communityLib.DEVICE_CONNECT_NET_CONNECT_netmask;
            NetConnPara.Gateway = communityLib.DEVICE_CONNECT_NET_CONNECT_gateway;
            NetConnPara.Dhcpmark = communityLib.DEVICE_CONNECT_NET_CONNECT_dhcp_mark;
            USBConnPara.BaudRate = communityLib.DEVICE_CONNECT_USB_COM_CONNECT_baudRate;
            USBConnPara.DataBits = communityLib.DEVICE_CONNECT_USB_COM_CONNECT_dataBits;
            USBConnPara.Parity = communityLib.DEVICE_CONNECT_USB_COM_CONNECT_parity;
            USBConnPara.StopBits = communityLib.DEVICE_CONNECT_USB_COM_CONNECT_stopBits;
            ComConnPara232.BaudRate = communityLib.DEVICE_CONNECT_COM_CONNECT232_baudRate;
            ComConnPara232.DataBits = communityLib.DEVICE_CONNECT_COM_CONNECT232_dataBits;
            ComConnPara232.FlowCtl = communityLib.DEVICE_CONNECT_COM_CONNECT232_flowCtl;
            ComConnPara232.Parity = communityLib.DEVICE_CONNECT_COM_CONNECT232_parity;
            ComConnPara232.StopBits = communityLib.DEVICE_CONNECT_COM_CONNECT232_stopBits;
            ComConnPara485.BaudRate = communityLib.DEVICE_CONNECT_COM_CONNECT485_baudRate;
            ComConnPara485.DataBits = communityLib.DEVICE_CONNECT_COM_CONNECT485_dataBits;
            ComConnPara485.FlowCtl = communityLib.DEVICE_CONNECT_COM_CONNECT485_flowCtl;
            ComConnPara485.Parity = communityLib.DEVICE_CONNECT_COM_CONNECT485_parity;
            ComConnPara485.StopBits = communityLib.DEVICE_CONNECT_COM_CONNECT485_stopBits;
        }
        /// <summary>
        /// Mirrors SetParams field for field into res.communityLib. Whatever the child objects
        /// currently hold is written, whether or not it was ever loaded.
        /// </summary>
        internal void GetParams(ref DeviceConfig res)
        {
            res.communityLib.DEVICE_CONNECT_NET_CONNECT_ipaddr = NetConnPara.Ipaddr;
            res.communityLib.DEVICE_CONNECT_NET_CONNECT_netmask = NetConnPara.Netmask;
            res.communityLib.DEVICE_CONNECT_NET_CONNECT_gateway = NetConnPara.Gateway;
            res.communityLib.DEVICE_CONNECT_NET_CONNECT_dhcp_mark = NetConnPara.Dhcpmark;
            res.communityLib.DEVICE_CONNECT_USB_COM_CONNECT_baudRate = USBConnPara.BaudRate;
            res.communityLib.DEVICE_CONNECT_USB_COM_CONNECT_dataBits = USBConnPara.DataBits;
            res.communityLib.DEVICE_CONNECT_USB_COM_CONNECT_parity = USBConnPara.Parity;
            res.communityLib.DEVICE_CONNECT_USB_COM_CONNECT_stopBits = USBConnPara.StopBits;
            res.communityLib.DEVICE_CONNECT_COM_CONNECT232_baudRate = ComConnPara232.BaudRate;
            res.communityLib.DEVICE_CONNECT_COM_CONNECT232_dataBits = ComConnPara232.DataBits;
            res.communityLib.DEVICE_CONNECT_COM_CONNECT232_flowCtl = ComConnPara232.FlowCtl;
            res.communityLib.DEVICE_CONNECT_COM_CONNECT232_parity = ComConnPara232.Parity;
            res.communityLib.DEVICE_CONNECT_COM_CONNECT232_stopBits = ComConnPara232.StopBits;
            res.communityLib.DEVICE_CONNECT_COM_CONNECT485_baudRate = ComConnPara485.BaudRate;
            res.communityLib.DEVICE_CONNECT_COM_CONNECT485_dataBits = ComConnPara485.DataBits;
            res.communityLib.DEVICE_CONNECT_COM_CONNECT485_flowCtl = ComConnPara485.FlowCtl;
            res.communityLib.DEVICE_CONNECT_COM_CONNECT485_parity = ComConnPara485.Parity;
            res.communityLib.DEVICE_CONNECT_COM_CONNECT485_stopBits = ComConnPara485.StopBits;
        }

        /// <summary>
        /// These fields are created when the instance is built, before either constructor-free
        /// method can run, so the children are ready on first access.
        /// </summary>
        private NetConnect netConnPara = new NetConnect();
        private COMConnect usbConnPara = new COMConnect();
        private COMConnect comConnPara232 = new COMConnect();
        private COMConnect comConnPara485 = new COMConnect();

        /// <summary>
        /// The string is rebuilt from current values on every read, and a new GenCodeViewModel is
        /// made on every read. This class never raises a change event for Image, so a bound view
        /// does not redraw on its own after edits.
        /// </summary>
        public ImageSource Image
        {
            get
            {

                // Each entry is "N|tag|value", and entries are joined by "|". Tags 000–003 are
                // address, mask, gateway and DHCP flag; 101–105 and 301–305 are baud, parity, data
                // bits, stop bits and flow control for the 232 and 485 links. Values print as
                // plain decimals, so an all-zero network part reads
                // "N|000|0|N|001|0|N|002|0|N|003|0". USB settings are not included.
                string strData = string.Format("N|000|{0}|N|001|{1}|N|002|{2}|N|003|{3}",
                    NetConnPara.Ipaddr, NetConnPara.Netmask, NetConnPara.Gateway, NetConnPara.Dhcpmark) +
                    string.Format("|N|101|{0}|N|102|{1}|N|103|{2}|N|104|{3}|N|105|{4}",
                    ComConnPara232.BaudRate, ComConnPara232.Parity, ComConnPara232.DataBits, ComConnPara232.StopBits, ComConnPara232.FlowCtl) +
                    string.Format("|N|301|{0}|N|302|{1}|N|303|{2}|N|304|{3}|N|305|{4}",
                    ComConnPara485.BaudRate, ComConnPara485.Parity, ComConnPara485.DataBits, ComConnPara485.StopBits, ComConnPara485.FlowCtl);
                GenCodeViewModel genImage = new GenCodeViewModel(strData);
                return genImage.Image;
            }
        }
    }
}
