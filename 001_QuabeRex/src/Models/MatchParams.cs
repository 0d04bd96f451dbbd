/*
 * Mirrors the match-string settings of a device's OperatorConfig as bindable properties. SetParams
 * loads them through the setters, which raises a notification for each one, and GetParams copies
 * them back into a DeviceConfig that is passed by ref.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;

namespace QuabeRex.Models
{
    public class MatchParams : ObservableObject
    {
        private byte enable;
        private byte isWhole;
        private string matchStr = "";
        private ushort matchPos;
        private byte matchReplyEnable;

        public byte Enable { get => enable; set { enable = value; OnPropertyChanged("Enable"); } }
        public byte IsWhole { get => isWhole; set { isWhole = value; OnPropertyChanged("IsWhole"); } }
        /// <summary>
        /// This property never yields an empty or null string, because both the getter and the
        /// setter replace those with the single character "\0". The setter also keeps only the
        /// first 32 characters, so a 40-character value is cut to its first 32.
        /// </summary>
        public string MatchStr
        {
            get
            {
                if(matchStr == "" || matchStr == null)
                {
                    matchStr = "\0";
                }
                return matchStr;
            }
            set
            {
                if(value != null && value.Length > 32)
                {
                    matchStr = value.Substring(0, 32);
                }
                else
                {
                    if (value == "" || value == null)
                        matchStr = "\0";
                    else
                        matchStr = value;
                }
                OnPropertyChanged("MatchStr");
            }
        }
        public ushort MatchPos { get => matchPos; set { matchPos = value; OnPropertyChanged("MatchPos"); } }
        public byte MatchReplyEnable { get => matchReplyEnable; set { matchReplyEnable = value; OnPropertyChanged("MatchReplyEnable"); } }

        internal void SetParams(OperatorConfig oLib)
        {
            Enable = oLib.Match_Param_enable;
            IsWhole = oLib.Match_Param_isWhole;
            MatchPos = oLib.Match_Param_matchPos;
            MatchReplyEnable = oLib.Match_Param_matchReplyEnable;
            MatchStr = oLib.Match_Param_matchString;
        }

        /// <summary>
        /// MatchStr is read through its getter, so a cleared match string goes to the device as
        /// "\0" and not as an empty string.
        /// </summary>
        internal void GetParams(ref DeviceConfig res)
        {
            res.operatorLib.Match_Param_enable = Enable;
            res.operatorLib.Match_Param_isWhole = IsWhole;
            res.operatorLib.Match_Param_matchPos = MatchPos;
            res.operatorLib.Match_Param_matchReplyEnable = MatchReplyEnable;
            res.operatorLib.Match_Param_matchString = MatchStr;
        }
    }
}
