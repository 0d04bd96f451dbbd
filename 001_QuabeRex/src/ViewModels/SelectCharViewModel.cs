/*
 * Builds a character picker from the shared character table and turns picked entries into two
 * strings: a readable Appendstring and a Hex run of digit pairs. initData passes each table entry
 * through addData. addData drops decimal 0 unless isDisplayNull is set, and it records control
 * characters in listSpecialChar. Both selection commands go to AddItem, which refuses to add once
 * the ASCII decoding of Appendstring reaches maxNum. WPF requery events re-check the append and
 * clear commands, so their enabled state follows these strings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Dornerix.Common;
using QuabeRex.Models;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Input;

namespace QuabeRex.ViewModels
{
    class SelectCharViewModel : ObservableObject
    {
        private bool isDisplayNull = true;//是否显示空字符
        private string appendstring;
        private RelayCommand<CharListModel> selectItemCommand;
        private List<CharListModel> listData = new List<CharListModel>();
        private string hex;
        public List<string> listSpecialChar = new List<string>();
        private RelayCommand<CharListModel> cMDAppend;
        private RelayCommand cMDClear;
        private int maxNum = 128;
        public SelectCharViewModel(bool isDisplayNull)
        {
            this.isDisplayNull = isDisplayNull;
            // Drops the table entry whose lowercased hexadecimal equals this value, so the value
            // must be written in lowercase to match. This runs before the second constructor sets
            // maxNum, which is harmless because maxNum is only read when items are added.
            initData("0x7c");
            Appendstring = "";
            // The toolkit's RelayCommand does not listen to CommandManager by itself; this handler
            // re-raises CanExecuteChanged so the append and clear buttons follow the current
            // strings.
            CommandManager.RequerySuggested += CommandManager_RequerySuggested;
        }

        public SelectCharViewModel(bool isDisplayNull,int maxNum) : this(isDisplayNull)
        {
            this.maxNum = maxNum;
        }

        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            CMDAppend?.NotifyCanExecuteChanged();
            CMDClear?.NotifyCanExecuteChanged();
        }

        public List<CharListModel> ListData
        {
            get => listData;
            set
            {
                listData = value;
                OnPropertyChanged("ListData");
            }
        }
        /// <summary>
        /// 追加的字符
        /// </summary>
        public string Appendstring
        {
            get
            {
                return appendstring;
            }

            set
            {
                appendstring = value;
                OnPropertyChanged("Appendstring");
            }
        }

        /// <summary>
        /// 结果字符
        /// </summary>
        public string Originstring
        {
            get
            {
                // The length of this decoded text, not of Appendstring with its bracketed names,
                // is what maxNum limits in CMDAppend and AddItem.
                return Encoding.ASCII.GetString(SpecialCharListHepler.stringToBytes(appendstring));
            }
        }

        private void initData(string exceptHex="")
        {
            listData.Clear();
            listSpecialChar.Clear();

            List<CharListModel> tempList = CommonData.Instance().ListChar;
            if (!String.IsNullOrEmpty(exceptHex))
            {
                // Find returns null when nothing matches, and Remove(null) then finds no item and
                // removes nothing.
                tempList.Remove(tempList.Find(obj =>
                {
                    return obj.hexadecimal.ToLower() == exceptHex;
                }));
            }

            foreach (var item in tempList)
            {
                addData(item.hexadecimal, item.decimalSystem, item.charName, item.describe);
            }
        }

        private void addData(string hexadecimal, int decimalSystem, string charName, string describe)
        {
            CharListModel model = new CharListModel();
            model.hexadecimal = hexadecimal;//(10进制，16进制)
            model.decimalSystem = decimalSystem;//(10进制，16进制)
            model.charName = charName;//字符名称
            if (describe?.Length>0)
            {
                model.describe = describe;//字符描述
            }

            // With isDisplayNull false, the decimal 0 entry goes into neither listData nor
            // listSpecialChar.
            if (isDisplayNull || decimalSystem > 0)//去除10进制为0的NULL字符
            {
                listData.Add(model);
                // Control characters (below 32, plus 127) are also listed by name, but only if
                // they passed the filter above.
                if (decimalSystem < 32 || decimalSystem == 127)//bind key for special char only
                {
                    listSpecialChar.Add(charName);
                }
            }
        }

        public RelayCommand<CharListModel> SelectItemCommand
        {
            get
            {
                if (selectItemCommand == null)
                {
                    selectItemCommand = new RelayCommand<CharListModel>(SelectItem);
                }
                return selectItemCommand;
            }


        }

        public string Hex
        {
            get
            {
                return hex;
            }

            set
            {
                hex = value;
                OnPropertyChanged("Hex");
            }
        }

        void SelectItem(CharListModel charListModel)
        {
            AddItem(charListModel);
        }
        public RelayCommand<CharListModel> CMDAppend
        { 
            get => cMDAppend ?? (cMDAppend = new RelayCommand<CharListModel>(PerformCMDAppend,(item)=>
            { 
                // Keeps append disabled for a null item or once the limit is reached.
                // SelectItemCommand has no such check and relies on the guard in AddItem.
                return item != null && Originstring.Length < maxNum;
            })); 
            
        }

        private void PerformCMDAppend(CharListModel lm)
        {
            
            AddItem(lm);
        }

        private void AddItem(CharListModel charListModel)
        {
            //keep max num
            if (Originstring.Length >= maxNum)
            {
                return;
            }
            if (charListModel != null)
            {
                string decripty = charListModel.charName;
                // A control entry named X is shown as [X], and 127 is shown as its hexadecimal in
                // brackets. A space is added literally, and any other entry appends its charName
                // unchanged.
                if (charListModel.decimalSystem < 32)
                {
                    Appendstring = Appendstring + "[" + decripty + "]";
                }
                else if (charListModel.decimalSystem == 32)
                {
                    Appendstring += " ";
                }
                else if (charListModel.decimalSystem == 127)
                {
                    Appendstring = Appendstring + "[" + charListModel.hexadecimal + "]";
                }
                else
                {
                    Appendstring = Appendstring + decripty;
                }

                // Hex starts null, and string concatenation treats null as empty. So picking
                // "0x41" first sets Hex to "41", and then picking "0x0a" makes it "410a". Replace
                // is case-sensitive, so only a lowercase "0x" prefix is stripped.
                Hex = Hex + charListModel.hexadecimal.Replace("0x", "");
            }
        }
        public RelayCommand CMDClear
        {
            get => cMDClear ?? (cMDClear = new RelayCommand(PerformCMDClear,()=> 
            {
                // Clear is enabled while either the readable text or the hex digits hold anything.
                return !string.IsNullOrEmpty(Appendstring) || !string.IsNullOrEmpty(Hex);
            })); 
           
        }

        private void PerformCMDClear()
        {
            Appendstring = "";
            Hex = "";
        }
    }
}
