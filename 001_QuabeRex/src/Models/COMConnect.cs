/*
 * Holds one serial-link setting set for data binding: port number, baud rate, data bits, parity,
 * stop bits and flow control. Each setter stores the value as given and then raises a change event
 * under the property's own name. No setter checks ranges or skips the event when the value is
 * unchanged, so bound views refresh on every assignment. DeviceConnectParams keeps three instances
 * of this class and copies values in and out through these setters.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace QuabeRex.Models
{
    public class COMConnect : ObservableObject
    {
        private byte comN;
        private uint baudRate;
        private byte dataBits;
        private byte parity;
        private byte stopBits;
        private byte flowCtl;
        /// <summary>
        /// Among the members shown, only the bound view reads or writes ComN, because the
        /// DeviceConnectParams copy methods never touch it.
        /// </summary>
        public byte ComN
        {
            get
            {
                return comN;
            }
            set
            {
                comN = value;
                OnPropertyChanged("ComN");
            }
        }
        public uint BaudRate
        {
            get
            {
                return baudRate;
            }
            set
            {
                baudRate = value;
                OnPropertyChanged("BaudRate");
            }
        }
        public byte DataBits
        {
            get
            {
                return dataBits;
            }
            set
            {
                dataBits = value;
                OnPropertyChanged("DataBits");
            }
        }
        public byte Parity
        {
            get
            {
                return parity;
            }
            set
            {
                parity = value;
                OnPropertyChanged("Parity");
            }
        }
        public byte StopBits
        {
            get
            {
                return stopBits;
            }
            set
            {
                stopBits = value;
                OnPropertyChanged("StopBits");
            }
        }

        public byte FlowCtl
        {
            get
            {
                return flowCtl;
            }
            set
            {
                flowCtl = value;
                OnPropertyChanged("FlowCtl");
            }
        }
    }
}
