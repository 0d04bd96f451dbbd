/*
 * Holds the multi-barcode output rule of a device as bindable properties, plus an array of 64
 * MultiDecRule1 sub-rules. SetParams loads the scalar settings from an OperatorConfig and the
 * sub-rules from a MultiConfig, and GetParams writes both back into a DeviceConfig. Both
 * directions flip each sub-rule rectangle against the image width and height. For rules whose
 * position switch is on, a load followed by a save with the same sizes returns the device's
 * coordinates. Clone makes a copy whose sub-rule objects are new.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;

namespace QuabeRex.Models
{
    public class MultiBarCodeRule : ObservableObject
    {
        private byte enable;
        private byte num;
        private string intervalChar;
        private string endChar;
        private byte rule_no;
        /// <summary>
        /// Starts as 64 null slots, and SetParams replaces it with an array in which every slot is
        /// filled.
        /// </summary>
        private MultiDecRule1[] multirule1 = new MultiDecRule1[64];
        private byte multi_rule_2;
        private byte force_enable;
        private byte limit_num_enable;
        private ushort out_interval_time;
        private string startChar;
        private byte rule_reply_enable;
        private string rule_reply_string;

        public byte Enable { get => enable; set { enable = value; OnPropertyChanged("Enable"); } }
        public byte ForceEnable { get => force_enable; set { force_enable = value; OnPropertyChanged("ForceEnable"); } }
        public byte LimitNumEnable { get => limit_num_enable; set { limit_num_enable = value; OnPropertyChanged("LimitNumEnable"); } }
        public byte Num { get => num; set { num = value; OnPropertyChanged("Num"); } }
        public string IntervalChar { get => intervalChar; set { intervalChar = value; OnPropertyChanged("IntervalChar"); } }
        public string EndChar { get => endChar; set { endChar = value; OnPropertyChanged("EndChar"); } }
        public byte RuleNo { get => rule_no; set { rule_no = value; OnPropertyChanged("RuleNo"); } }
        public MultiDecRule1[] Multirule1 { get => multirule1; set { multirule1 = value; OnPropertyChanged("Multirule1"); } }
        public byte MultiRule2 { get => multi_rule_2; set { multi_rule_2 = value; OnPropertyChanged("MultiRule2"); } }

        public ushort OutIntervalTime { get => out_interval_time; set { out_interval_time = value; OnPropertyChanged("OutIntervalTime"); } }
        public string StartChar { get => startChar; set { startChar = value; OnPropertyChanged("StartChar"); } }
        public byte RuleReplyEnable { get => rule_reply_enable; set { rule_reply_enable = value; OnPropertyChanged("RuleReplyEnable"); } }
        public string RuleReplyString { get => rule_reply_string; set { rule_reply_string = value; OnPropertyChanged("RuleReplyString"); } }

        /// <summary>
        /// Copies through the backing fields, so neither object raises change notifications during
        /// cloning. Strings are shared references. Each sub-rule is rebuilt field by field, so
        /// editing the clone's rules leaves the source's rules untouched.
        /// </summary>
        public MultiBarCodeRule Clone()
        {
            MultiBarCodeRule multi = new MultiBarCodeRule();

            multi.enable = this.enable;
            multi.num = this.num;
            multi.intervalChar = this.intervalChar;
            multi.endChar = this.endChar;
            multi.rule_no = this.rule_no;
            multi.multi_rule_2 = this.multi_rule_2;
            multi.force_enable = this.force_enable;
            multi.limit_num_enable = this.limit_num_enable;
            multi.out_interval_time = this.out_interval_time;
            multi.startChar = this.startChar;
            multi.rule_reply_enable = this.rule_reply_enable;
            multi.rule_reply_string = this.rule_reply_string;

            // When the source array is null or empty, the clone keeps its own default array of 64
            // null slots. Otherwise every element is read directly, so each slot must hold an
            // object, as it does after SetParams.
            if (this.multirule1 != null && this.multirule1.Length != 0)
            {
                multi.multirule1 = new MultiDecRule1[this.multirule1.Length];

                int mulindex = 0;
                foreach (var mulc in this.multirule1)
                {
                    MultiDecRule1 multiDec = new MultiDecRule1();

                    multiDec.smb_on = mulc.smb_on;
                    multiDec.smboslogy = mulc.smboslogy;
                    multiDec.len_on = mulc.len_on;
                    multiDec.length = mulc.length;
                    multiDec.str_on = mulc.str_on;
                    multiDec.match_str = mulc.match_str;
                    multiDec.pos_on = mulc.pos_on;

                    multiDec.pos_x_start = mulc.pos_x_start;
                    multiDec.pos_x_end = mulc.pos_x_end;
                    multiDec.pos_y_start = mulc.pos_y_start;
                    multiDec.pos_y_end = mulc.pos_y_end;

                    multiDec.sn_on = mulc.sn_on;
                    multiDec.sn_str = mulc.sn_str;

                    // mulindex follows the foreach position, so each copy lands in the same slot
                    // as its source.
                    multi.multirule1[mulindex] = multiDec;
                    mulindex++;
                }
            }
            return multi;
        }

        internal void SetParams(OperatorConfig oLib, MultiConfig mLib, int imagewidth, int imageheight)
        {
            Enable = oLib.Multi_BarCodeRule_enable;
            LimitNumEnable = oLib.Multi_BarCodeRule_limit_num_enable;
            Num = oLib.Multi_BarCodeRule_num;
            ForceEnable = oLib.Multi_BarCodeRule_force_enable;
            OutIntervalTime = oLib.Multi_BarCodeRule_out_interval_time;
            StartChar = oLib.Multi_BarCodeRule_startChar;
            IntervalChar = oLib.Multi_BarCodeRule_intervalChar;
            EndChar = oLib.Multi_BarCodeRule_endChar;
            RuleNo = oLib.Multi_BarCodeRule_rule_no;
            MultiRule2 = oLib.Multi_BarCodeRule_multi_rule_2;
            RuleReplyEnable = oLib.Multi_BarCodeRule_rule_reply_enable;
            RuleReplyString = oLib.Multi_BarCodeRule_rule_reply_string;
            // Always builds a new 64-slot array. Device sub-rules fill the slots from 0 upward,
            // slots past the end of the device array get empty default rules, and device entries
            // beyond 64 are ignored.
            Multirule1 = new MultiDecRule1[64];
            for (int i = 0; i < Multirule1.Length; i++)
            {
                if (i < mLib.multiBarCodeRule_multiDecRule1s.Length)
                {
                    // The width and height constructor flips each rectangle. For example, width
                    // 1280 with a device x range of 100..300 gives PosXStart 980 and PosXEnd 1180.
                    Multirule1[i] = new MultiDecRule1(mLib.multiBarCodeRule_multiDecRule1s[i], imagewidth, imageheight);
                }
                else
                {
                    Multirule1[i] = new MultiDecRule1();
                }

            }
        }

        internal void GetParams(int width,int height,ref DeviceConfig res)
        {
            res.operatorLib.Multi_BarCodeRule_enable = Enable;
            res.operatorLib.Multi_BarCodeRule_limit_num_enable = LimitNumEnable;
            res.operatorLib.Multi_BarCodeRule_num = Num;
            res.operatorLib.Multi_BarCodeRule_force_enable = ForceEnable;
            res.operatorLib.Multi_BarCodeRule_out_interval_time = OutIntervalTime;
            res.operatorLib.Multi_BarCodeRule_startChar = StartChar;
            res.operatorLib.Multi_BarCodeRule_intervalChar = IntervalChar;
            res.operatorLib.Multi_BarCodeRule_endChar = EndChar;
            res.operatorLib.Multi_BarCodeRule_rule_no = RuleNo;
            res.operatorLib.Multi_BarCodeRule_multi_rule_2 = MultiRule2;
            res.operatorLib.Multi_BarCodeRule_rule_reply_enable = RuleReplyEnable;
            res.operatorLib.Multi_BarCodeRule_rule_reply_string = RuleReplyString;
            // The device array is reallocated at 64 entries however many it held before, and slots
            // past the end of Multirule1 get default entries.
            res.multiLib.multiBarCodeRule_multiDecRule1s = new Multi_BarCodeRule_MULTI_DEC_RULE1[64];
            for (int i = 0; i < res.multiLib.multiBarCodeRule_multiDecRule1s.Length; i++)
            {
                if (i < Multirule1.Length)
                {
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i] = new Multi_BarCodeRule_MULTI_DEC_RULE1();

                    // Reads the public fields instead of the properties. The Length, MatchStr and
                    // SnStr getters only hide their value while the matching switch is off. The
                    // Smboslogy and position getters overwrite their fields in that state, so what
                    // is sent depends on whether those getters ran.
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].smb_on = this.Multirule1[i].smb_on;
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].smboslogy = this.Multirule1[i].smboslogy;
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].len_on = this.Multirule1[i].len_on;
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].length = this.Multirule1[i].length;
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].str_on = this.Multirule1[i].str_on;
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].match_str = this.Multirule1[i].match_str;
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].pos_on = this.Multirule1[i].pos_on;

                    // Reverses the flip made on load: with width 1280, PosXStart 980 and PosXEnd
                    // 1180 become 100 and 300 again. The int difference is cast to ushort, so a
                    // coordinate larger than the width wraps: 1280 - 1300 = -20 becomes 65516.
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].pos_x_start = (ushort)(width - this.Multirule1[i].pos_x_end);
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].pos_x_end = (ushort)(width - this.Multirule1[i].pos_x_start);
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].pos_y_start = (ushort)(height - this.Multirule1[i].pos_y_end);
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].pos_y_end = (ushort)(height - this.Multirule1[i].pos_y_start);

                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].sn_on = this.Multirule1[i].sn_on;
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i].sn_str = this.Multirule1[i].sn_str;

                }
                else
                {
                    res.multiLib.multiBarCodeRule_multiDecRule1s[i] = new Multi_BarCodeRule_MULTI_DEC_RULE1();
                }

            }
        }
    }
}
