/*
 * Holds a device's output and TCP settings as bindable properties, together with three extended
 * output options and a table of numbered display labels. SetParams gathers the values from the
 * OperatorConfig, MultiConfig and CommunityConfig sections of the device settings. GetParams
 * writes each value back to the same section of a DeviceConfig passed by ref. OUTPUT_EXT_OPT_PARAM
 * describes one extended option and has its own initial values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;

namespace QuabeRex.Models
{
    public class OutputParams : ObservableObject
    {
        private byte outPutEnable = 1;
        private byte dryPolarity;
        private byte transway = 3;
        private ushort tcpClientPort = 9600;
        /// <summary>
        /// The client address is kept as a single 32-bit unsigned value, and this initial value is
        /// what binds until SetParams loads the device's value.
        /// </summary>
        private uint tcpClientIP = 3232235600;
        private ushort tcpServicePort;
        private uint auxiliaryOutputType;
        private ushort auxiliarytcpServicePort;

        public byte OutPutEnable { get => outPutEnable; set { outPutEnable = value; OnPropertyChanged("OutPutEnable"); } }
        public byte DryPolarity { get => dryPolarity; set { dryPolarity = value; OnPropertyChanged("DryPolarity"); } }
        public byte Transway { get => transway; set { transway = value; OnPropertyChanged("Transway"); } }
        public ushort TcpClientPort { get => tcpClientPort; set { tcpClientPort = value; OnPropertyChanged("TcpClientPort"); } }
        public uint TcpClientIP { get => tcpClientIP; set { tcpClientIP = value; OnPropertyChanged("TcpClientIP"); } }
        public ushort TcpServicePort { get => tcpServicePort; set { tcpServicePort = value; OnPropertyChanged("TcpServicePort"); } }
        public uint AuxiliaryOutputType { get => auxiliaryOutputType; set { auxiliaryOutputType = value; OnPropertyChanged("AuxiliaryOutputType"); } }
        public ushort AuxiliaryTcpServicePort { get => auxiliarytcpServicePort; set { auxiliarytcpServicePort = value; OnPropertyChanged("AuxiliaryTcpServicePort"); } }
        /// <summary>
        /// Its three items come from the constructor, and both SetParams and GetParams index into
        /// them by position.
        /// </summary>
        public ObservableCollection<OUTPUT_EXT_OPT_PARAM> OUTPUT_EXT_OPT_PARAMs { get; set; } = new ObservableCollection<OUTPUT_EXT_OPT_PARAM>();
        /// <summary>
        /// The labels are keyed 1 to 8 with no entry for 5, so looking up 5 with the indexer throws
        /// KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        public Dictionary<int,string> RestoreCmds { get; set; } = new Dictionary<int, string>()
        {
            [1]= "读码成功",
            [2]= "读码失败",
            [3]= "IN1",
            [4]= "IN2",
            [6]="IN1或IN2",
            [7]="串口命令",
            [8]="复位开关"
        };

        /// <summary>
        /// SetParams assigns into these existing items by index and never adds any, so the
        /// collection stays at three entries.
        /// </summary>
        public OutputParams()
        {
            OUTPUT_EXT_OPT_PARAMs.Add(new OUTPUT_EXT_OPT_PARAM());
            OUTPUT_EXT_OPT_PARAMs.Add(new OUTPUT_EXT_OPT_PARAM());
            OUTPUT_EXT_OPT_PARAMs.Add(new OUTPUT_EXT_OPT_PARAM());
        }

        internal void SetParams(OperatorConfig operatorLib, MultiConfig multiLib, CommunityConfig communityLib)
        {
            OutPutEnable = operatorLib.OUTPUT_PARAM2_OutPutEnable;
            DryPolarity = operatorLib.OUTPUT_PARAM2_dry_polarity;
            Transway = operatorLib.DataFormatter_transway;
            TcpClientPort = communityLib.port_client;
            TcpClientIP = communityLib.ip_client;
            TcpServicePort = operatorLib.tcpserviceport;
            AuxiliaryOutputType = operatorLib.AuxiliaryOutputType;
            AuxiliaryTcpServicePort = communityLib.port_server_add;

            // The loop runs over the length of the device array, so that array must have at most
            // three entries or the collection indexer throws ArgumentOutOfRangeException. With
            // fewer entries, the remaining items keep their earlier values.
            for (int i = 0; i < multiLib.outputParam_extOptParams.Length; i++)
            {
                // Assigning through the item setters keeps the same objects, so anything bound to
                // them sees each field change.
                OUTPUT_EXT_OPT_PARAMs[i].OptMode = multiLib.outputParam_extOptParams[i].OptMode;
                OUTPUT_EXT_OPT_PARAMs[i].OptActCase = multiLib.outputParam_extOptParams[i].OptActCase;
                OUTPUT_EXT_OPT_PARAMs[i].OptRestoreCase = multiLib.outputParam_extOptParams[i].OptRestoreCase;
                OUTPUT_EXT_OPT_PARAMs[i].OptDelayTime = multiLib.outputParam_extOptParams[i].OptDelayTime;
                OUTPUT_EXT_OPT_PARAMs[i].OptTimeout = multiLib.outputParam_extOptParams[i].OptTimeout;
                OUTPUT_EXT_OPT_PARAMs[i].OutActionCmd = multiLib.outputParam_extOptParams[i].outActionCmd;
                OUTPUT_EXT_OPT_PARAMs[i].OutRestoreCmd = multiLib.outputParam_extOptParams[i].outRestoreCmd;
            }

        }

        /// <summary>
        /// Reads the backing fields, which hold the same values as the properties. The
        /// extended-option array in res.multiLib must already exist and hold at most three entries,
        /// because the loop is sized by that array and does not allocate one.
        /// </summary>
        internal void GetParams(ref DeviceConfig res)
        {
            res.operatorLib.OUTPUT_PARAM2_OutPutEnable = outPutEnable;
            res.operatorLib.OUTPUT_PARAM2_dry_polarity = dryPolarity;
            res.operatorLib.DataFormatter_transway = transway;
            res.communityLib.port_client = tcpClientPort;
            res.communityLib.ip_client = tcpClientIP;
            res.operatorLib.tcpserviceport = tcpServicePort;
            res.operatorLib.AuxiliaryOutputType = auxiliaryOutputType;
            res.communityLib.port_server_add = auxiliarytcpServicePort;
            for (int i = 0; i < res.multiLib.outputParam_extOptParams.Length; i++)
            {
                res.multiLib.outputParam_extOptParams[i].OptMode = OUTPUT_EXT_OPT_PARAMs[i].OptMode;
                res.multiLib.outputParam_extOptParams[i].OptActCase = OUTPUT_EXT_OPT_PARAMs[i].OptActCase;
                res.multiLib.outputParam_extOptParams[i].OptRestoreCase = OUTPUT_EXT_OPT_PARAMs[i].OptRestoreCase;
                res.multiLib.outputParam_extOptParams[i].OptDelayTime = OUTPUT_EXT_OPT_PARAMs[i].OptDelayTime;
                res.multiLib.outputParam_extOptParams[i].OptTimeout = OUTPUT_EXT_OPT_PARAMs[i].OptTimeout;
                res.multiLib.outputParam_extOptParams[i].outActionCmd = OUTPUT_EXT_OPT_PARAMs[i].OutActionCmd;
                res.multiLib.outputParam_extOptParams[i].outRestoreCmd = OUTPUT_EXT_OPT_PARAMs[i].OutRestoreCmd;
            }
        }
    }

    /// <summary>
    /// One extended output option. Its initial values are mode 1, action case 1, restore case 2,
    /// delay 0, timeout 5000 and the commands "OUT1" and "RESET1". The three rows made by the
    /// OutputParams constructor hold these values until SetParams overwrites them.
    /// </summary>
    public class OUTPUT_EXT_OPT_PARAM : ObservableObject
    {
        private byte optMode=1;
        private byte optActCase=1;
        private ushort optRestoreCase = 2;
        private uint optDelayTime = 0;
        private uint optTimeout = 5000;
        private string outActionCmd = "OUT1";
        private string outRestoreCmd = "RESET1";

        public byte OptMode { get => optMode; set { optMode = value; OnPropertyChanged("OptMode"); } }
        public byte OptActCase { get => optActCase; set { optActCase = value; OnPropertyChanged("OptActCase"); } }
        public ushort OptRestoreCase { get => optRestoreCase; set { optRestoreCase = value; OnPropertyChanged("OptRestoreCase"); } }
        public uint OptDelayTime { get => optDelayTime; set { optDelayTime = value; OnPropertyChanged("OptDelayTime"); } }
        public uint OptTimeout { get => optTimeout; set { optTimeout = value; OnPropertyChanged("OptTimeout"); } }
        public string OutActionCmd { get => outActionCmd; set { outActionCmd = value; OnPropertyChanged("OutActionCmd"); } }
        public string OutRestoreCmd { get => outRestoreCmd; set { outRestoreCmd = value; OnPropertyChanged("OutRestoreCmd"); } }
    }
}
