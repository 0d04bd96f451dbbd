/*
 * Holds device communication settings as typed properties, each tied to a three-digit key through
 * JsonProperty. BaseConfig's reflection code uses those keys to write and parse the settings as
 * command words under the symbol N, and to move them to and from JSON. Keys are grouped by
 * hundreds: network addresses, the 232, USB and 485 serial ports, CombineNetWork and PLC options,
 * FTP, and a TCP client. ParamInfo attributes attach ranges, defaults, descriptions and version
 * strings to some properties, but nothing in this file reads them. Property initializers matter,
 * because ConvertFromJason copies a freshly built instance's values onto every key the JSON leaves
 * out.
 */
using System;

namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// The generic argument is the class itself, so typeof(T).GetProperties() in the base reflects
    /// the properties declared here and SetValue can store them on this instance.
    /// </summary>
    [Serializable]
    public class CommunityConfig : BaseConfig<CommunityConfig>
    {
        /// <summary>
        /// 网络地址
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "000")]
        public UInt32 DEVICE_CONNECT_NET_CONNECT_ipaddr { get; set; }

        /// <summary>
        /// 子网掩码
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "001")]
        public UInt32 DEVICE_CONNECT_NET_CONNECT_netmask { get; set; }

        /// <summary>
        /// 网关
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "002")]
        public UInt32 DEVICE_CONNECT_NET_CONNECT_gateway { get; set; }

        /// <summary>
        /// DHCP开关
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "003")]
        [ParamInfo("0", "1", "0", "DHCP开关")]
        public byte DEVICE_CONNECT_NET_CONNECT_dhcp_mark { get; set; }

        /// <summary>
        /// 波特率 9600：1c20
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "101")]
        public UInt32 DEVICE_CONNECT_COM_CONNECT232_baudRate { get; set; }

        /// <summary>
        /// 校验位
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "102")]
        public byte DEVICE_CONNECT_COM_CONNECT232_parity { get; set; }
        /// <summary>
        /// 数据位
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "103")]
        public byte DEVICE_CONNECT_COM_CONNECT232_dataBits { get; set; }
        /// <summary>
        /// 停止位
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "104")]
        public byte DEVICE_CONNECT_COM_CONNECT232_stopBits { get; set; }
        /// <summary>
        /// 流控
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "105")]
        public byte DEVICE_CONNECT_COM_CONNECT232_flowCtl { get; set; }


        #region usb

        /// <summary>
        /// 波特率 9600：1c20
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "201")]
        public UInt32 DEVICE_CONNECT_USB_COM_CONNECT_baudRate { get; set; }

        /// <summary>
        /// 校验位
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "202")]
        public byte DEVICE_CONNECT_USB_COM_CONNECT_parity { get; set; }
        /// <summary>
        /// 数据位
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "203")]
        public byte DEVICE_CONNECT_USB_COM_CONNECT_dataBits { get; set; }
        /// <summary>
        /// 停止位
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "204")]
        public byte DEVICE_CONNECT_USB_COM_CONNECT_stopBits { get; set; }
        /// <summary>
        /// USB Hub延时
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "206")]
        public UInt16 DEVICE_CONNECT_USB_COM_USBHubDelay { get; set; }

        #endregion

        #region rs485
        /// <summary>
        /// 波特率 9600：1c20
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "301")]
        public UInt32 DEVICE_CONNECT_COM_CONNECT485_baudRate { get; set; }

        /// <summary>
        /// 校验位
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "302")]
        public byte DEVICE_CONNECT_COM_CONNECT485_parity { get; set; }
        /// <summary>
        /// 数据位
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "303")]
        public byte DEVICE_CONNECT_COM_CONNECT485_dataBits { get; set; }
        /// <summary>
        /// 停止位
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "304")]
        public byte DEVICE_CONNECT_COM_CONNECT485_stopBits { get; set; }
        /// <summary>
        /// 流控
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "305")]
        public byte DEVICE_CONNECT_COM_CONNECT485_flowCtl { get; set; }

        #endregion

        #region 组网

        /// <summary>
        /// Keys 400 to 403 carry the same kinds of values as CombineNetWorkJason's action,
        /// stationId, readNum and groupName; the three bytes parse with byte.Parse, so input above
        /// 255 makes ConvertFromCommandWordString return false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "400")]
        public byte CombineNetWork_action { get; set; }
        /// <summary>
        /// No initializer, so it starts at 0; a JSON object lacking key 401 resets it to 0 through
        /// ConvertFromJason.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "401")]
        public byte CombineNetWork_StationID { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "402")]
        public byte CombineNetWork_readNum { get; set; }
        /// <summary>
        /// A string with no initializer stays null until set, and null values are skipped by every
        /// command-word writer and omitted from JSON.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "403")]
        public string CombineNetWork_groupName { get; set; }

        /// <summary>
        /// PLC模式
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "450")]
        [ParamInfo("0", "3", "0", "PLC模式 0关,1 EtherNet_IP,2Omron,3Modbus_client,4Modbus_server", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public byte PLC_Mode { get; set; } = 0;
        /// <summary>
        /// Ethernet Ip Input Assembly
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "451")]
        [ParamInfo("100", "1000", "100", "Input Assembly", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public UInt16 EtherNet_IP_InPut_Assembly { get; set; } = 100;
        /// <summary>
        /// Ethernet Ip Output Assembly
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "452")]
        [ParamInfo("10", "1000", "100", "Output Assembly", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public UInt16 EtherNet_IP_OutPut_Assembly { get; set; } = 10;
        /// <summary>
        /// Ethernet Ip 字节顺序
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "453")]
        [ParamInfo("", "", "", "", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public byte EtherNet_IP_dataSwap { get; set; } = 0;
        /// <summary>
        /// Ethernet Ip 字顺序
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "454")]
        [ParamInfo("", "", "", "", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public byte EtherNet_IP_sequential { get; set; } = 0;

        /// <summary>
        /// PLC连接IP
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "455")]
        [ParamInfo("", "", "192.168.1.102", "PLC连接ip地址", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public string plc_ip { get; set; } = "192.168.1.102";
        /// <summary>
        /// PLC连接端口
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "456")]
        [ParamInfo("", "", "9600", "PLC连接tcp端口", "V04.00.08", "V00.00.09-rd03", "V02.00.01", "", "", "", "", "")]
        public int plc_port { get; set; } = 9600;
        /// <summary>
        /// DM区起始地址
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "457")]
        [ParamInfo("", "", "0", "DM区起始地址", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public UInt16 plc_dm_addr { get; set; } = 0;
        /// <summary>
        /// 控制区起始地址
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "458")]
        [ParamInfo("", "", "0", "控制区起始地址", "04.00.08", "", "02.00.01", "", "", "", "", "")]
        public UInt16 plc_ctrl_addr { get; set; } = 0;
        /// <summary>
        /// 响应区起始地址
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "459")]
        [ParamInfo("", "", "0", "响应区起始地址", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public UInt16 plc_req_addr { get; set; } = 0;
        /// <summary>
        /// 本机UDP端口
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "460")]
        [ParamInfo("", "", "9600", "omron:本机UDP端口", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public int plc_udp_port { get; set; } = 9600;
        /// <summary>
        /// 节点ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "461")]
        [ParamInfo("", "", "9600", "omron:节点ID", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public UInt16 omron_id { get; set; } = 1;
        /// <summary>
        /// modbus 轮询时间
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "462")]
        [ParamInfo("1000", "", "1000", "modbus轮询时间", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public UInt16 poll_time { get; set; } = 1000;
        /// <summary>
        /// Profinet设备名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "463")]
        [ParamInfo("", "", "", "设备名称", "V04.00.08", "", "V02.00.01", "", "", "", "", "")]
        public string profinet_name { get; set; } = "x4pro";

        #endregion

        #region ftp
        /// <summary>
        /// Starts at 0 through its initializer, which is the value ConvertFromJason copies in when
        /// the JSON has no key 500.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "500")]
        public byte ftp_enable { get; set; } = 0;
        /// <summary>
        /// The address is a UInt32, written in decimal by the command-word writers and read back
        /// with uint.Parse, so it travels as one number rather than as dotted text.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "501")]
        public UInt32 ftp_ip { get; set; } = 0;
        /// <summary>
        /// A byte, so the initializer 21 fits but a port above 255 cannot be parsed into it; such
        /// input makes ConvertFromCommandWordString return false after earlier keys are already
        /// set.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "502")]
        public byte ftp_port { get; set; } = 21;
        /// <summary>
        /// Like the password below, null until assigned and then skipped by the writers; an empty
        /// string is written as char 0 or as the marker text, depending on the writer.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "503")]
        public string ftp_usename { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "504")]
        public string ftp_password { get; set; }
        #endregion

        /// <summary>
        /// Passes N as ParamsSymbol, so every command word from this class starts its triples with
        /// N and ConvertFromCommandWordString rejects input that contains no N token.
        /// </summary>
        public CommunityConfig() : base("N")
        {
        }

        #region Tcp Client
        /// <summary>
        /// Keys 510 to 512 are declared out of numeric order; parsing looks keys up by name, so
        /// order does not matter there, while the writers follow reflection order.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "511")]
        public UInt16 port_client { get; set; }

        /// <summary>
        /// UInt32 like the other address fields, parsed with uint.Parse.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "510")]
        public UInt32 ip_client { get; set; }

        /// <summary>
        /// UInt16, so values from 0 to 65535 parse; anything larger fails ushort.Parse.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "512")]
        public UInt16 port_server_add { get; set; }
        #endregion

    }
}
