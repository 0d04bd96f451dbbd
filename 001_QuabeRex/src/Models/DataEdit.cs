/*
 * Holds data-edit settings for binding. DataEdit mirrors two byte flags of an OperatorConfig and
 * writes them back into a DeviceConfig. DataEditDetail describes one match rule made of a code ID,
 * a terminal, a length and a command. Each setter stores its field and raises PropertyChanged, and
 * setters whose value feeds a display property also raise that display name so bound views refresh
 * both.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;
using System;

namespace QuabeRex.Models
{
    public class DataEdit : ObservableObject
    {
        private byte enable;

        public byte Enable
        {
            get { return enable; }
            set
            {
                enable = value;
                OnPropertyChanged();
            }
        }

        private byte forceEnable;

        public byte ForceEnable
        {
            get { return forceEnable; }
            set 
            { 
                forceEnable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Reads both flags from oLib through the setters, so bound views are notified of each one.
        /// </summary>
        internal void SetParams(OperatorConfig oLib,MultiConfig mlib)
        {
            Enable = oLib.DataEdit_enable;
            ForceEnable = oLib.DataEdit_forceEnable;
        }
        /// <summary>
        /// The reverse of SetParams: it writes the two flags into the operatorLib of the caller's
        /// DeviceConfig.
        /// </summary>
        internal void GetParams(ref DeviceConfig res)
        {
            res.operatorLib.DataEdit_enable = Enable;
            res.operatorLib.DataEdit_forceEnable = ForceEnable;
        }
    }

    public class DataEditDetail : ObservableObject
    {
        public DataEditDetail() { }
        /// <summary>
        /// Assigns the backing fields directly, so no change notifications fire during
        /// construction.
        /// </summary>
        public DataEditDetail(uint match_code_id, uint match_terminal, uint match_length, string cmd, uint length) 
        {
            this.match_code_id = match_code_id; 
            this.match_terminal = match_terminal; 
            this.match_length = match_length; 
            this.cmd = cmd; 
            this.length = length; 
        }
        /// <summary>
        /// The defaults 0x99, 99 and 9999 apply only when the parameterless constructor is used.
        /// </summary>
        uint match_code_id = 0x99;

        public uint MatchCodeId
        {
            get { return match_code_id; }
            set
            {
                match_code_id = value;
                OnPropertyChanged();
                // MatchCodeIdDisplay is computed from this field, so its name is raised as well.
                // The string must match that property's name exactly or its binding will not
                // refresh.
                OnPropertyChanged("MatchCodeIdDisplay");
            }
        }

        uint match_terminal = 99;

        public uint MatchTerminal
        {
            get { return match_terminal; }
            set
            {
                match_terminal = value;
                OnPropertyChanged();
                OnPropertyChanged("MatchTerminalDisplay");
            }
        }

        uint match_length = 9999;

        public uint MatchLength
        {
            get { return match_length; }
            set
            {
                match_length = value;
                OnPropertyChanged();
            }
        }

        string cmd;

        public string Cmd
        {
            get { return cmd; }
            set
            {
                cmd = value;
                OnPropertyChanged();
                OnPropertyChanged("CmdString");
            }
        }

        uint length;

        public uint Length
        {
            get { return length; }
            set
            {
                length = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Casts the code ID to a byte and looks up its text in BarCodeTypePreSuff. A missing key
        /// and a null entry both give an empty string.
        /// </summary>
        public string MatchCodeIdDisplay 
        { 
            get
            {
                if (!QuabeRex.Resource.StaticResource.BarCodeTypePreSuff.ContainsKey((Byte)match_code_id))
                    return "";
                return ((string)QuabeRex.Resource.StaticResource.BarCodeTypePreSuff[(Byte)match_code_id]) ?? "";
            }
        }

        /// <summary>
        /// Does the same kind of lookup in IntefaceType using the uint key, and also maps any
        /// exception to an empty string so binding gets a value in every case.
        /// </summary>
        public string MatchTerminalDisplay 
        {
            get
            {
                try
                {
                    if (!QuabeRex.Resource.StaticResource.IntefaceType.ContainsKey(match_terminal))
                        return "";
                    return ((string)QuabeRex.Resource.StaticResource.IntefaceType[match_terminal]) ?? "";
                }
                catch
                {

                    return "";
                }
            }
        }
        /// <summary>
        /// Returns cmd unchanged. The Cmd setter raises CmdString, so bindings on either name
        /// update together.
        /// </summary>
        public string CmdString 
        { 
            get
            {
                return cmd;
            }
        }

        internal void SetParams(MultiConfig mlib)
        {
        }
        internal void GetParams(ref MultiConfig mlib)
        {
        }
    }

}
