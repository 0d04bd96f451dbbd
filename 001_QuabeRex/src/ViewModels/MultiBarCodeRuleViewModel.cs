/*
 * Edits a multi-barcode output rule. The constructor copies a MultiBarCodeRule's settings and its
 * active sub-rules into bindable properties, and commands let the user edit them. GetParams then
 * writes everything back with a fixed 64-slot sub-rule array. CurrRule1 is a scratch sub-rule:
 * selecting a list entry copies its values in, and Add or Modify copy them back out, so the editor
 * never edits a list entry directly. RuleNo, MultiRule2 and the selection handler forward changes
 * to the window's bkimage, and can-execute states are refreshed from WPF's
 * CommandManager.RequerySuggested.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuabeRex.Models;
using QuabeRex.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace QuabeRex.ViewModels
{
    /// <summary>
    /// View model behind MultiBarCodeRuleWindow; it keeps the window so rule settings and selected
    /// regions can be drawn on the window's bkimage.
    /// </summary>
    class MultiBarCodeRuleViewModel:ObservableObject
    {
        private byte force_enable;
        public byte ForceEnable
        {
            get => force_enable;
            set
            {
                force_enable = value;
                OnPropertyChanged("ForceEnable");
            }
        }
        private byte limit_num_enable;
        public byte LimitNumEnable
        {
            get => limit_num_enable;
            set
            {
                limit_num_enable= value;
                OnPropertyChanged("LimitNumEnable");
            }
        }
        private byte num;
        public byte Num
        {
            get => num;
            set
            {
                num = value;
                OnPropertyChanged("Num");
            }
        }
        /// <summary>
        /// Upper bound for binding; it starts at 64 and is switched by SetMode, and nothing in this
        /// class clamps Num to it.
        /// </summary>
        private int maxNum = 64;
        public int MaxNum
        {
            get => maxNum;
            set
            {
                maxNum = value;
                OnPropertyChanged("MaxNum");
            }
        }
        /// <summary>
        /// 设置最大允许数量
        /// </summary>
        public void SetMode(int mode)
        {
            // Mode 1 allows up to 255; any other value, including 0, falls back to 64.
            if (mode == 1) MaxNum = 255;
            else MaxNum = 64;
        }
        private string intervalChar;

        public string IntervalChar
        {
            get => intervalChar;
            set
            {
                intervalChar = value;
                OnPropertyChanged("IntervalChar");
            }
        }
        private string endChar;

        public string EndChar
        {
            get => endChar;
            set
            {
                endChar = value;
                OnPropertyChanged("EndChar");
            }
        }
        private byte rule_no;

        public byte RuleNo
        {
            get => rule_no;
            set
            {
                rule_no = value;
                OnPropertyChanged("RuleNo");
                // The constructor assigns RuleNo before view is set, so at that point the
                // null-conditional skips the image; only later changes reach it.
                view?.bkimage?.SetMode(rule_no);
            }
        }
        /// <summary>
        /// Active sub-rules shown in the list. The constructor fills it, Add, Modify, Del and Clear
        /// edit it, and GetParams copies its first 64 entries out.
        /// </summary>
        private ObservableCollection<MultiDecRule1> multirule1 = new ObservableCollection<MultiDecRule1>();

        public ObservableCollection<MultiDecRule1> Multirule1
        {
            get => multirule1;
            set { 
                multirule1 = value;
                OnPropertyChanged("Multirule1");
            }
        }

        private byte multi_rule_2;

        public byte MultiRule2
        {
            get => multi_rule_2;
            set
            {
                multi_rule_2 = value;
                OnPropertyChanged("MultiRule2");
                // As with RuleNo, the constructor's assignment runs while view is still null and
                // does not reach the image.
                view?.bkimage?.SetDirect(multi_rule_2);
            }
        }
        private ushort out_interval_time;

        public ushort OutIntervalTime
        {
            get => out_interval_time;
            set
            {
                out_interval_time = value;
                OnPropertyChanged("OutIntervalTime");
            }
        }
        private string startChar;

        public string StartChar
        {
            get => startChar;
            set
            {
                startChar = value;
                OnPropertyChanged("StartChar");
            }
        }
        private byte rule_reply_enable;

        public byte RuleReplyEnable
        {
            get => rule_reply_enable;
            set
            {
                rule_reply_enable = value;
                OnPropertyChanged("RuleReplyEnable");
            }
        }
        private string rule_reply_string;

        public string RuleReplyString
        {
            get => rule_reply_string;
            set
            {
                rule_reply_string = value;
                OnPropertyChanged("RuleReplyString");
            }
        }
        /// <summary>
        /// Scratch sub-rule bound to the editor fields. It is never placed in Multirule1 itself:
        /// PerformCMDAdd copies it into a new object and PerformCMDModify copies it onto the
        /// selected item.
        /// </summary>
        private MultiDecRule1 rule1 = new MultiDecRule1();
        public MultiDecRule1 CurrRule1
        {
            get => rule1;
            set
            {
                rule1 = value;
                OnPropertyChanged("CurrRule1");
            }
        }

        /// <summary>
        /// Size passed in by the caller and only stored here for binding.
        /// </summary>
        private int imageWidth;

        public int ImageWidth
        {
            get => imageWidth;
            set
            {
                imageWidth = value;
                OnPropertyChanged("ImageWidth");
            }
        }
        private int imageHeight;

        public int ImageHeight
        {
            get => imageHeight;
            set
            {
                imageHeight = value;
                OnPropertyChanged("ImageHeight");
            }
        }
        private MultiBarCodeRuleWindow view;
        /// <summary>
        /// Scalar values are copied in, but Multirule1 entries are added by reference, so Modify
        /// also changes the objects inside the passed-in rule.
        /// </summary>
        public MultiBarCodeRuleViewModel(MultiBarCodeRule multiBarCodeRule,int w,int h, MultiBarCodeRuleWindow wnd)
        {
            Num = multiBarCodeRule.Num;
            IntervalChar = multiBarCodeRule.IntervalChar;
            EndChar= multiBarCodeRule.EndChar;
            RuleNo = multiBarCodeRule.RuleNo;
            MultiRule2 = multiBarCodeRule.MultiRule2;
            ForceEnable = multiBarCodeRule.ForceEnable;
            LimitNumEnable = multiBarCodeRule.LimitNumEnable;
            OutIntervalTime = multiBarCodeRule.OutIntervalTime;
            StartChar = multiBarCodeRule.StartChar;
            RuleReplyEnable = multiBarCodeRule.RuleReplyEnable;
            RuleReplyString = multiBarCodeRule.RuleReplyString;
            ImageHeight = h;
            ImageWidth = w;
            view = wnd;

            // Subscribed per instance so that Add, Modify and the character buttons re-evaluate
            // their can-execute state whenever WPF suggests a requery.
            CommandManager.RequerySuggested += CommandManager_RequerySuggested;
            // A missing rule array returns here and leaves the list empty.
            if (multiBarCodeRule.Multirule1 == null) return;
            // The existing collection object is reused rather than replaced, so bindings to
            // Multirule1 stay attached.
            Multirule1.Clear();
            for(int i=0;i< multiBarCodeRule.Multirule1.Length; i++)
            {
                // A null entry stops the copy. Entries after it are dropped.
                if (multiBarCodeRule.Multirule1[i] == null) break;
                // Skips slots whose five enable flags are all 0, so empty slots are not listed.
                // Unlike CanPerformCMDAdd, this check does not treat Smboslogy 17 as inactive.
                if (multiBarCodeRule.Multirule1[i].SmbOn == 0
                    && multiBarCodeRule.Multirule1[i].LenOn == 0
                    && multiBarCodeRule.Multirule1[i].StrOn == 0
                    && multiBarCodeRule.Multirule1[i].PosOn == 0
                    && multiBarCodeRule.Multirule1[i].SnOn == 0) continue;
                Multirule1.Add(multiBarCodeRule.Multirule1[i]);
            }
        }

        /// <summary>
        /// Fills the caller's rule from the current state. CurrRule1 is not read here, so an edit
        /// in the editor fields is written only if Add or Modify ran first.
        /// </summary>
        public void GetParams(ref MultiBarCodeRule multiBarCodeRule)
        {
            multiBarCodeRule.Num = Num;
            // An empty string is written as a string holding one NUL character, while null stays
            // null; StartChar, RuleReplyString, MatchStr and SnStr use the same mapping.
            multiBarCodeRule.IntervalChar = IntervalChar == "" ? "\0" : IntervalChar;
            multiBarCodeRule.EndChar = EndChar == "" ? "\0" : EndChar;
            multiBarCodeRule.RuleNo = RuleNo;
            multiBarCodeRule.MultiRule2 = MultiRule2;
            multiBarCodeRule.ForceEnable = ForceEnable;
            multiBarCodeRule.LimitNumEnable = LimitNumEnable;
            multiBarCodeRule.OutIntervalTime = OutIntervalTime;
            multiBarCodeRule.StartChar= StartChar == "" ? "\0" : StartChar;
            multiBarCodeRule.RuleReplyEnable = RuleReplyEnable;
            multiBarCodeRule.RuleReplyString = RuleReplyString == "" ? "\0" : RuleReplyString;
            // The array always has 64 slots, regardless of Multirule1.Count. With 3 rules, slots 0
            // to 2 get copies and slots 3 to 63 get new default objects; rules past index 63 are
            // not written.
            multiBarCodeRule.Multirule1 = new MultiDecRule1[64];
            for (int i=0;i< 64; i++)
            {
                if (i < Multirule1.Count)
                {
                    // Each rule is copied into a new object, so the written array shares no
                    // instances with the list.
                    multiBarCodeRule.Multirule1[i] = new MultiDecRule1()
                    {
                        SmbOn = Multirule1[i].SmbOn,
                        Smboslogy = Multirule1[i].Smboslogy,
                        LenOn = Multirule1[i].LenOn,
                        Length = Multirule1[i].Length,
                        StrOn = Multirule1[i].StrOn,
                        MatchStr = Multirule1[i].MatchStr == "" ? "\0" : Multirule1[i].MatchStr,
                        PosOn = Multirule1[i].PosOn,
                        PosXStart = Multirule1[i].PosXStart,
                        PosXEnd = Multirule1[i].PosXEnd,
                        PosYStart = Multirule1[i].PosYStart,
                        PosYEnd = Multirule1[i].PosYEnd,
                        SnOn = Multirule1[i].SnOn,
                        SnStr = Multirule1[i].SnStr == "" ? "\0" : Multirule1[i].SnStr
                    };
                }
                else
                {
                    multiBarCodeRule.Multirule1[i] = new MultiDecRule1();
                }
            }
        }

        #region 添加字符串按钮实现
        private RelayCommand<string> cMDCharCommand;
        public RelayCommand<string> CMDCharCommand
        {
            get
            {
                if (cMDCharCommand == null)
                {
                    // Created on first access; the string parameter picks which text field the
                    // button extends.
                    cMDCharCommand = new RelayCommand<string>(AddStr, CanAddStr);
                }
                return cMDCharCommand;
            }
        }
        /// <summary>
        /// Enables a button while its field is null, empty or shorter than its limit: 16 characters
        /// for Start, Interval and End, and 32 for MatchStr. Any other parameter disables the
        /// button.
        /// </summary>
        private bool CanAddStr(string str)
        {
            if (str=="Start")
            {
                if (string.IsNullOrEmpty(StartChar) || StartChar.Length < 16) return true;
                return false;
            }
            else if (str == "Interval")
            {
                if (string.IsNullOrEmpty(IntervalChar) || IntervalChar.Length < 16) return true;
                return false;
            }
            else if (str == "End")
            {
                if (string.IsNullOrEmpty(EndChar) || EndChar.Length < 16) return true;
                return false;
            }
            else if (str == "MatchStr")
            {
                if (string.IsNullOrEmpty(CurrRule1.MatchStr) || CurrRule1.MatchStr.Length < 32) return true;
                return false;
            }
            return false;
        }
        private void AddStr(string str)
        {
            if (str == "Start")
            {
                // The dialog is passed the remaining room; for example StartChar "ABC" gives 16 -
                // 3 = 13, and null counts as length 0.
                SelectCharWindow win = new SelectCharWindow(16-(StartChar?.Length ?? 0));
                if (win.ShowDialog() == true)
                {
                    string newadd = (win.DataContext as SelectCharViewModel).Originstring;
                    // The picked text is appended; string concatenation treats a null StartChar as
                    // empty.
                    StartChar += newadd;
                }
            }
            if (str == "Interval")
            {
                SelectCharWindow win = new SelectCharWindow(16 - (IntervalChar?.Length ?? 0));
                if (win.ShowDialog() == true)
                {
                    string newadd = (win.DataContext as SelectCharViewModel).Originstring;
                    IntervalChar += newadd;
                }
            }
            if (str == "End")
            {
                SelectCharWindow win = new SelectCharWindow(16-(EndChar?.Length ?? 0));
                if (win.ShowDialog() == true)
                {
                    string newadd = (win.DataContext as SelectCharViewModel).Originstring;
                    EndChar += newadd;
                }
            }
            if (str=="MatchStr")
            {
                // MatchStr uses a 32-character limit, so a 10-character string leaves 22.
                int length = string.IsNullOrEmpty(CurrRule1.MatchStr) ? 0 : CurrRule1.MatchStr.Length;
                SelectCharWindow win = new SelectCharWindow(32 - length);
                if (win.ShowDialog() == true)
                {
                    string newadd = (win.DataContext as SelectCharViewModel).Originstring;
                    // This changes CurrRule1 only; the list changes later through Modify, or
                    // through Add for a new entry.
                    CurrRule1.MatchStr += newadd;
                }
            }
        }

        #endregion
        #region 下拉框选择变更命令
        private RelayCommand<MultiDecRule1> cMDSelectedItemChanged;
        public System.Windows.Input.ICommand CMDSelectedItemChanged
        {
            get
            {
                if (cMDSelectedItemChanged == null)
                {
                    cMDSelectedItemChanged = new RelayCommand<MultiDecRule1>(PerformCMDSelectedItemChanged);
                }
                return cMDSelectedItemChanged;
            }
        }

        /// <summary>
        /// Copies the selected entry's values into CurrRule1 instead of replacing it, so edits in
        /// the fields leave the list entry alone until Modify runs. A null item returns early.
        /// </summary>
        private void PerformCMDSelectedItemChanged(MultiDecRule1 item)
        {
            if (item == null) return;
            CurrRule1.SmbOn = item.SmbOn;
            CurrRule1.Smboslogy = item.Smboslogy;
            CurrRule1.LenOn = item.LenOn;
            CurrRule1.Length = item.Length;
            CurrRule1.StrOn = item.StrOn;
            CurrRule1.MatchStr = item.MatchStr;
            CurrRule1.PosOn = item.PosOn;
            CurrRule1.PosXStart = item.PosXStart;
            CurrRule1.PosXEnd = item.PosXEnd;
            CurrRule1.PosYStart = item.PosYStart;
            CurrRule1.PosYEnd = item.PosYEnd;
            CurrRule1.SnOn = item.SnOn;
            CurrRule1.SnStr = item.SnStr;
            // Draws the entry's region from its start and end coordinates on the window image.
            view.bkimage.DisplayObj(item.PosXStart, item.PosYStart, item.PosXEnd, item.PosYEnd);
        }
        #endregion
        #region 下拉框内容 删除命令
        private RelayCommand<MultiDecRule1> cMDDel;
        public System.Windows.Input.ICommand CMDDel
        {
            get
            {
                if (cMDDel == null)
                {
                    cMDDel = new RelayCommand<MultiDecRule1>(PerformCMDDel);
                }
                return cMDDel;
            }
        }

        /// <summary>
        /// Removes by reference; an item not in the list leaves the list unchanged.
        /// </summary>
        private void PerformCMDDel(MultiDecRule1 item)
        {
            Multirule1.Remove(item);
        }
        #endregion
        #region 追加规则
        private RelayCommand cMDAdd;
        public RelayCommand CMDAdd
        {
            get
            {
                if (cMDAdd == null)
                {
                    cMDAdd = new RelayCommand(PerformCMDAdd,CanPerformCMDAdd);
                }
                return cMDAdd;
            }
        }
        /// <summary>
        /// Disables Add when the scratch rule has no active condition or the list already holds 64
        /// entries, the number of slots GetParams writes. The symbology condition counts as
        /// inactive when SmbOn is 0 or Smboslogy is 17, so SmbOn 1 and Smboslogy 17 with all other
        /// flags 0 keeps Add disabled.
        /// </summary>
        private bool CanPerformCMDAdd()
        {
            if (((CurrRule1.SmbOn == 0 || CurrRule1.Smboslogy == 17)
                && CurrRule1.LenOn == 0
                && CurrRule1.StrOn == 0
                && CurrRule1.PosOn == 0
                && CurrRule1.SnOn == 0)
                || Multirule1.Count>=64) return false;
            return true; ;
        }
        private void PerformCMDAdd()
        {
            // A new object is stored, so later edits to CurrRule1 do not change the added rule.
            MultiDecRule1 multi = new MultiDecRule1();
            multi.SmbOn = CurrRule1.SmbOn;
            multi.Smboslogy = CurrRule1.Smboslogy;
            multi.LenOn = CurrRule1.LenOn;
            multi.Length = CurrRule1.Length;
            multi.StrOn = CurrRule1.StrOn;
            multi.MatchStr = CurrRule1.MatchStr;
            multi.PosOn = CurrRule1.PosOn;
            multi.PosXStart = CurrRule1.PosXStart;
            multi.PosXEnd = CurrRule1.PosXEnd;
            multi.PosYStart = CurrRule1.PosYStart;
            multi.PosYEnd = CurrRule1.PosYEnd;
            multi.SnOn = CurrRule1.SnOn;
            multi.SnStr = CurrRule1.SnStr;
            Multirule1.Add(multi);
        }
        #endregion
        #region 修改规则
        private RelayCommand<MultiDecRule1> cMDModify;
        public RelayCommand<MultiDecRule1> CMDModify
        {
            get
            {
                if (cMDModify == null)
                {
                    // Same emptiness check as CanPerformCMDAdd but without the 64 limit, since
                    // Modify does not change the count; it also needs a selected item.
                    cMDModify = new RelayCommand<MultiDecRule1>(PerformCMDModify, (item) => {
                        if ((CurrRule1.SmbOn == 0 || CurrRule1.Smboslogy == 17)
                && CurrRule1.LenOn == 0
                && CurrRule1.StrOn == 0
                && CurrRule1.PosOn == 0
                && CurrRule1.SnOn == 0) return false;
                        if (item == null) return false;
                        return true;
                    });
                }
                return cMDModify;
            }
        }

        /// <summary>
        /// Writes CurrRule1 onto the selected object in place, so the entry keeps its position and
        /// identity in the list.
        /// </summary>
        private void PerformCMDModify(MultiDecRule1 item)
        {
            if (item == null) return;
            item.SmbOn = CurrRule1.SmbOn;
            item.Smboslogy = CurrRule1.Smboslogy;
            item.LenOn = CurrRule1.LenOn;
            item.Length = CurrRule1.Length;
            item.StrOn = CurrRule1.StrOn;
            item.MatchStr = CurrRule1.MatchStr;
            item.PosOn = CurrRule1.PosOn;
            item.PosXStart = CurrRule1.PosXStart;
            item.PosXEnd = CurrRule1.PosXEnd;
            item.PosYStart = CurrRule1.PosYStart;
            item.PosYEnd = CurrRule1.PosYEnd;
            item.SnOn = CurrRule1.SnOn;
            item.SnStr = CurrRule1.SnStr;
        }
        #endregion
        #region 清空规则
        private RelayCommand cMDClear;
        public System.Windows.Input.ICommand CMDClear
        {
            get
            {
                if (cMDClear == null)
                {
                    cMDClear = new RelayCommand(PerformCMDClear);
                }
                return cMDClear;
            }
        }

        /// <summary>
        /// After this, GetParams writes 64 default slots.
        /// </summary>
        private void PerformCMDClear()
        {
            Multirule1.Clear();
        }
        #endregion

        /// <summary>
        /// CommunityToolkit's RelayCommand does not listen to CommandManager itself, so this
        /// forwards WPF's requery signal to the three commands that have can-execute checks.
        /// </summary>
        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            CMDAdd?.NotifyCanExecuteChanged();
            CMDModify?.NotifyCanExecuteChanged();
            CMDCharCommand?.NotifyCanExecuteChanged();
        }
    }
}
