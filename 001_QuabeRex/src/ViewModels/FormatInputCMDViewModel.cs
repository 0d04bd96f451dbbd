/*
 * Builds the hex command string for one formatting command in a WPF dialog. The constructor sorts
 * the shared character table into display tokens and their hex codes. initData or initDataEn then
 * sets the two text boxes' labels, length limits and digit-only filtering for formatcmd.cmd. The
 * character picker command fills whichever enabled box has focus. The confirm command checks the
 * input, turns tokens into hex through SplitAndKeep, ToHexString and GetLength, stores the result
 * in resultCMD and closes the dialog with a true DialogResult.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Dornerix.Common;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuabeRex.ViewModels
{
    /// <summary>
    /// Holds references to the window's controls, so it must be built with an already created
    /// FormatInputCMDWindow whose txtContent1, txtContent2 and btnSelectChars exist.
    /// </summary>
    class FormatInputCMDViewModel : ObservableObject
    {
        /// <summary>
        /// The owning dialog; its controls are changed directly, and DialogResult is set on it when
        /// confirming.
        /// </summary>
        private FormatInputCMDWindow wnd;
        /// <summary>
        /// The command being edited; only its cmd code is read, and that code picks the branch in
        /// every init and confirm method.
        /// </summary>
        private FormatCMDModel formatcmd;

        /// <summary>
        /// Output of PerformCMDConfirm: the command code followed by hex and decimal fields. It
        /// keeps its previous value when validation fails.
        /// </summary>
        public string resultCMD = "";

        /// <summary>
        /// Display tokens for control characters and the single printable characters, filled by
        /// initSpecialChar from the shared character table.
        /// </summary>
        public List<string> listSpecialChar = new List<string>();
        public List<string> listSingleChar = new List<string>();
        /// <summary>
        /// Index-aligned with the token lists above: listSpecialCharHex[i] is the hex text for
        /// listSpecialChar[i], which ToHexString relies on.
        /// </summary>
        public List<string> listSpecialCharHex = new List<string>();//16进制
        public List<string> listSingleCharHex = new List<string>();

        /// <summary>
        /// Created lazily by the CMDCharCommand getter.
        /// </summary>
        private RelayCommand<string> cMDCharCommand;

        /// <summary>
        /// When false, the matching box is a numeric field: AddMatchStr will not open the character
        /// picker for it.
        /// </summary>
        private bool allowInput1;
        private bool allowInput2;
        /// <summary>
        /// Label text bound to the view; the init methods replace it, and may clear it to hide the
        /// field's caption.
        /// </summary>
        private string lblInfo1 = "录入1";
        public string LblInfo1
        {
            get { return lblInfo1; }
            set
            {
                lblInfo1 = value;
                OnPropertyChanged("LblInfo1");
            }
        }
        private string lblInfo2 = "录入2";
        public string LblInfo2
        {
            get { return lblInfo2; }
            set
            {
                lblInfo2 = value;
                OnPropertyChanged("LblInfo2");
            }
        }
        /// <summary>
        /// Each setter raises PropertyChanged with the literal property name, so a rename must
        /// update that string too.
        /// </summary>
        public bool AllowInput1
        {
            get { return allowInput1; }
            set
            {
                allowInput1 = value;
                OnPropertyChanged("AllowInput1");
            }
        }
        public bool AllowInput2
        {
            get { return allowInput2; }
            set
            {
                allowInput2 = value;
                OnPropertyChanged("AllowInput2");
            }
        }
        /// <summary>
        /// Bound text of the first input box; the confirm logic reads this backing field, not the
        /// control.
        /// </summary>
        private string contentStr1 = "";
        public string ContentStr1
        {
            get { return contentStr1; }
            set
            {
                contentStr1 = value;
                OnPropertyChanged("ContentStr1");
            }
        }
        private string contentStr2 = "";
        public string ContentStr2
        {
            get { return contentStr2; }
            set
            {
                contentStr2 = value;
                OnPropertyChanged("ContentStr2");
            }
        }

        /// <summary>
        /// Read-only, because the command code chosen at construction decides how every later step
        /// behaves.
        /// </summary>
        public FormatCMDModel Formatcmd
        {
            get { return formatcmd; }
        }
        /// <summary>
        /// Rebuilds the token lists from scratch, so calling it again does not create duplicates.
        /// DEL becomes the literal token "[0x7F]", space stays " ", codes 0 to 0x1F become
        /// "[charName]", and every other entry counts as a printable single character.
        /// </summary>
        private void initSpecialChar()
        {
            listSpecialChar.Clear();
            listSpecialCharHex.Clear();
            listSingleChar.Clear();
            listSingleCharHex.Clear();
            // The order of the table decides the order of the lists, and that order is how the
            // index lookups in ToHexString match a token to its hex.
            List<CharListModel> listChar = CommonData.Instance().ListChar;
            foreach (var charModel in listChar)
            {
                if (charModel.decimalSystem == 0x7f)
                {
                    listSpecialChar.Add("[0x7F]");
                    listSpecialCharHex.Add("0x7F");
                }
                else if (charModel.decimalSystem == 0x20)
                {
                    listSpecialChar.Add(" ");
                    listSpecialCharHex.Add("0x20");
                }
                else if (charModel.decimalSystem >= 00 && charModel.decimalSystem <= 0x1f)
                {
                    // Wrapping the name in brackets gives a multi-character token that
                    // SplitAndKeep can later find in typed or picked text.
                    listSpecialChar.Add(string.Format("[{0}]", charModel.charName));
                    listSpecialCharHex.Add(charModel.hexadecimal);
                }
                else
                {
                    // The remaining entries keep their own name and hex; ToHexString does not look
                    // them up here, it encodes them byte by byte.
                    listSingleChar.Add(charModel.charName);
                    listSingleCharHex.Add(charModel.hexadecimal);
                }
            }
        }

        /// <summary>
        /// Only loads the character tables; labels and limits are applied later by initData or
        /// initDataEn.
        /// </summary>
        public FormatInputCMDViewModel(FormatInputCMDWindow formatInputCMDWindow, FormatCMDModel formatcmd)
        {
            this.wnd = formatInputCMDWindow;
            this.formatcmd = formatcmd;
            initSpecialChar();
        }
        /// <summary>
        /// Attached only to numeric fields. Input passes only when e.Text is a backspace or parses
        /// as an integer from 0 to 9, so letters and symbols are blocked. Combined with MaxLength
        /// 2, a field holds at most two digits.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (SpecialCharListHepler.stringToBytes((sender as TextBox).Text).Length >= 32)
            {
                e.Handled = true;
            }
            // TryParse on the composed text: "7" gives 7 and passes, while "a" fails and ends up
            // handled, which means it is blocked.
            bool result = Int32.TryParse(e.Text, out int num);
            if (e.Text == "\b" || result && (num >= 0 && num <= 9))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Sets up the dialog with Chinese labels. It assumes formatcmd.cmd is one of the listed
        /// codes; any other code leaves labels and limits unchanged. initDataEn has the same
        /// branches, limits and handlers and differs only in label text.
        /// </summary>
        public void initData()
        {
            // Removing the handler first means a repeated call does not attach it twice. Delegates
            // built from the same method and target compare equal, so -= removes an earlier +=.
            wnd.txtContent1.PreviewTextInput -= new TextCompositionEventHandler(TextBox_PreviewTextInput);
            wnd.txtContent2.PreviewTextInput -= new TextCompositionEventHandler(TextBox_PreviewTextInput);
            // Both boxes start as free-text fields; only the numeric branches below set one of
            // them to false.
            AllowInput1 = true;
            AllowInput2 = true;
            if (formatcmd.cmd.Equals("F1"))//发送字符
            {
                LblInfo1 = "要发送的附加字符";
                // MaxLength counts UI characters. A picked token such as "[0x7F]" is longer than
                // one character, and SelectCharWindow receives this value as its limit.
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("F2"))//返回字符数据
            {
                LblInfo1 = "发送字符数量";
                wnd.txtContent1.MaxLength = 2;
                // Numeric count field: the picker is disabled for it and only digits are accepted,
                // up to two of them.
                AllowInput1 = false;
                wnd.txtContent1.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                LblInfo2 = "要发送的附加字符";
                wnd.txtContent2.MaxLength = 1;
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("F3"))//要搜索的字符
            {
                LblInfo1 = "搜索字符";
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "要发送的附加字符";
                wnd.txtContent2.MaxLength = 1;
            }
            else if (formatcmd.cmd.Equals("E9"))//末尾删除字符数量
            {
                LblInfo1 = "末尾删除字符数量";
                wnd.txtContent1.MaxLength = 2;
                AllowInput1 = false;
                wnd.txtContent1.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("F4"))//发送特定字符多次
            {
                LblInfo1 = "发送字符";
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "发送次数";
                wnd.txtContent2.MaxLength = 2;
                AllowInput2 = false;
                wnd.txtContent2.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("B3") || formatcmd.cmd.Equals("B4") || formatcmd.cmd.Equals("F7") || formatcmd.cmd.Equals("EA") || formatcmd.cmd.Equals("FC") || formatcmd.cmd.Equals("E5") || formatcmd.cmd.Equals("EC") || formatcmd.cmd.Equals("ED"))//无参数
            {
                // Commands with no parameters: both labels are cleared and the picker button is
                // hidden, and PerformCMDConfirm just emits the code.
                LblInfo1 = "";
                LblInfo2 = "";
                wnd.txtContent1.Focus();
                wnd.btnSelectChars.Visibility = Visibility.Collapsed;
            }
            else if (formatcmd.cmd.Equals("F5"))//向右移动字符数
            {
                LblInfo1 = "向右移动字符数";
                wnd.txtContent1.MaxLength = 2;
                AllowInput1 = false;
                wnd.txtContent1.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                LblInfo2 = "";
                wnd.txtContent1.Focus();
                wnd.btnSelectChars.Visibility = Visibility.Collapsed;
            }
            else if (formatcmd.cmd.Equals("F6"))//向左移动字符数
            {
                LblInfo1 = "向左移动字符数";
                wnd.txtContent1.MaxLength = 2;
                AllowInput1 = false;
                wnd.txtContent1.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                LblInfo2 = "";
                wnd.txtContent1.Focus();
                wnd.btnSelectChars.Visibility = Visibility.Collapsed;
            }
            else if (formatcmd.cmd.Equals("F8") || formatcmd.cmd.Equals("F9"))//向左/右搜索字符
            {
                if (formatcmd.cmd.Equals("F8"))
                {
                    LblInfo1 = "向右搜索字符";
                }
                else if (formatcmd.cmd.Equals("F9"))
                {
                    LblInfo1 = "向左搜索字符";
                }
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("B0") || formatcmd.cmd.Equals("B1") || formatcmd.cmd.Equals("B2"))//搜索/比较字符串
            {
                if (formatcmd.cmd.Equals("B0"))
                {
                    LblInfo1 = "向右搜索字符串";
                }
                else if (formatcmd.cmd.Equals("B1"))
                {
                    LblInfo1 = "向左搜索字符串";
                }
                else if (formatcmd.cmd.Equals("B2"))
                {
                    LblInfo1 = "比较字符串";
                }
                // String search and compare take long input; the character count is later written
                // as a four-digit decimal prefix.
                wnd.txtContent1.MaxLength = 9999;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("E6") || formatcmd.cmd.Equals("E7"))//向左/右搜索字符
            {
                if (formatcmd.cmd.Equals("E6"))
                {
                    LblInfo1 = "向右搜索字符";
                }
                else if (formatcmd.cmd.Equals("E7"))
                {
                    LblInfo1 = "向左搜索字符";
                }
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("FB"))//删除指定字符
            {
                LblInfo1 = "删除字符";
                // FB and E4 allow several characters, and PerformCMDConfirm writes their token
                // count as a two-digit prefix.
                wnd.txtContent1.MaxLength = 15;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("E4"))//查找/替换字符组
            {
                LblInfo1 = "查找/替换的字符组";
                wnd.txtContent1.MaxLength = 30;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("FE"))//比较字符
            {
                LblInfo1 = "比较字符";
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
        }

        /// <summary>
        /// English-label twin of initData; any change to limits or handlers must be made in both
        /// methods to keep them in step.
        /// </summary>
        public void initDataEn()
        {
            // Same detach-before-attach step as in initData, so switching between the two init
            // methods does not stack handlers.
            wnd.txtContent1.PreviewTextInput -= new TextCompositionEventHandler(TextBox_PreviewTextInput);
            wnd.txtContent2.PreviewTextInput -= new TextCompositionEventHandler(TextBox_PreviewTextInput);
            AllowInput1 = true;
            AllowInput2 = true;
            if (formatcmd.cmd.Equals("F1"))//发送字符
            {
                LblInfo1 = "Character to Send";
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("F2"))//返回字符数据
            {
                LblInfo1 = "Number of Characters to Send";
                wnd.txtContent1.MaxLength = 2;
                AllowInput1 = false;
                wnd.txtContent1.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                LblInfo2 = "Characters to Send";
                wnd.txtContent2.MaxLength = 1;
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("F3"))//要搜索的字符
            {
                LblInfo1 = "Character to Search For";
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "Characters to Send";
                wnd.txtContent2.MaxLength = 1;
            }
            else if (formatcmd.cmd.Equals("E9"))//末尾删除字符数量
            {
                LblInfo1 = "Number of End Characters To Cut 0ff";
                wnd.txtContent1.MaxLength = 2;
                AllowInput1 = false;
                wnd.txtContent1.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("F4"))//发送特定字符多次
            {
                LblInfo1 = "Character to Send";
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "Number of Times to Send";
                wnd.txtContent2.MaxLength = 2;
                AllowInput2 = false;
                wnd.txtContent2.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("B3") || formatcmd.cmd.Equals("B4") || formatcmd.cmd.Equals("F7") || formatcmd.cmd.Equals("EA") || formatcmd.cmd.Equals("FC") || formatcmd.cmd.Equals("E5") || formatcmd.cmd.Equals("EC") || formatcmd.cmd.Equals("ED"))//无参数
            {
                LblInfo1 = "";
                LblInfo2 = "";
                wnd.txtContent1.Focus();
                wnd.btnSelectChars.Visibility = Visibility.Collapsed;
            }
            else if (formatcmd.cmd.Equals("F5"))//向右移动字符数
            {
                LblInfo1 = "Number of Characters to Move Cursor Forward";
                wnd.txtContent1.MaxLength = 2;
                AllowInput1 = false;
                wnd.txtContent1.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                LblInfo2 = "";
                wnd.txtContent1.Focus();
                wnd.btnSelectChars.Visibility = Visibility.Collapsed;
            }
            else if (formatcmd.cmd.Equals("F6"))//向左移动字符数
            {
                LblInfo1 = "Number of Characters to Move Cursor Back";
                wnd.txtContent1.MaxLength = 2;
                AllowInput1 = false;
                wnd.txtContent1.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                LblInfo2 = "";
                wnd.txtContent1.Focus();
                wnd.btnSelectChars.Visibility = Visibility.Collapsed;
            }
            else if (formatcmd.cmd.Equals("F8") || formatcmd.cmd.Equals("F9"))//向左/右搜索字符
            {
                if (formatcmd.cmd.Equals("F8"))
                {
                    LblInfo1 = "Character to Search Forward For";
                }
                else if (formatcmd.cmd.Equals("F9"))
                {
                    LblInfo1 = "Character to Search Backward For";
                }
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("B0") || formatcmd.cmd.Equals("B1") || formatcmd.cmd.Equals("B2"))//搜索/比较字符串
            {
                if (formatcmd.cmd.Equals("B0"))
                {
                    LblInfo1 = "String to Search Forward For";
                }
                else if (formatcmd.cmd.Equals("B1"))
                {
                    LblInfo1 = "String to Search Backward For";
                }
                else if (formatcmd.cmd.Equals("B2"))
                {
                    LblInfo1 = "The String to Compare";
                }
                wnd.txtContent1.MaxLength = 9999;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("E6") || formatcmd.cmd.Equals("E7"))//向左/右搜索字符
            {
                if (formatcmd.cmd.Equals("E6"))
                {
                    LblInfo1 = "Character to Search Forward For";
                }
                else if (formatcmd.cmd.Equals("E7"))
                {
                    LblInfo1 = "Character to Search Backward For";
                }
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("FB"))//删除指定字符
            {
                LblInfo1 = "Character to Suppress";
                wnd.txtContent1.MaxLength = 15;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("E4"))//查找/替换字符组
            {
                LblInfo1 = "Characters to Search/Replace";
                wnd.txtContent1.MaxLength = 30;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
            else if (formatcmd.cmd.Equals("FE"))//比较字符
            {
                LblInfo1 = "The Character to Compare";
                wnd.txtContent1.MaxLength = 1;
                LblInfo2 = "";
                wnd.txtContent1.Focus();
            }
        }
        /// <summary>
        /// 添加特殊字符
        /// </summary>
        public RelayCommand<string> CMDCharCommand
        {
            get
            {
                // Created on first access and reused after that; CanAddMatchStr is its CanExecute
                // check.
                if (cMDCharCommand == null)
                {
                    cMDCharCommand = new RelayCommand<string>(AddMatchStr, CanAddMatchStr);
                }
                return cMDCharCommand;
            }
        }
        /// <summary>
        /// Null or empty arguments are allowed. Strings of 32 characters or more disable the
        /// command.
        /// </summary>
        private bool CanAddMatchStr(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                if (str.Length >= 32)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Opens the character picker for the focused box, but only when that box allows free
        /// input; otherwise it returns at once. On OK, the picked string replaces the box content
        /// instead of being appended to it. The str argument is not read.
        /// </summary>
        private void AddMatchStr(string str)
        {
            SelectCharWindow appendCharWnd;
            // focusControlNum on the window tells which box last had focus, 1 or 2; the picker
            // gets that box's MaxLength as its limit.
            if (allowInput1 && wnd.focusControlNum == 1)
            {
                appendCharWnd = new SelectCharWindow(wnd.txtContent1.MaxLength);
            }
            else if (allowInput2 && wnd.focusControlNum == 2)
            {
                appendCharWnd = new SelectCharWindow(wnd.txtContent2.MaxLength);
            }
            else
            {
                return;
            }

            // ShowDialog returns a nullable bool, so only an explicit true counts as OK; closing
            // or cancelling leaves both contents as they were.
            var result = appendCharWnd.ShowDialog();
            if (result == true)
            {
                // The picker's view model holds the chosen text, which may include bracketed
                // control tokens that ToHexString later turns into single hex bytes.
                string str1 = (appendCharWnd.DataContext as SelectCharViewModel).Appendstring;
                if (allowInput1 && wnd.focusControlNum == 1)
                {
                    // Setting the property instead of the field raises PropertyChanged, so the
                    // bound text box shows the new value.
                    ContentStr1 = str1;
                }
                if (allowInput2 && wnd.focusControlNum == 2)
                {
                    ContentStr2 = str1;
                }
            }
            else
            {
            }
        }
        /// <summary>
        /// 生成命令字符串
        /// </summary>
        public ICommand CMDConfirm { get { return cMDConfirm ?? (cMDConfirm = new RelayCommand(PerformCMDConfirm)); } }
        /// <summary>
        /// Lazily created backing field for CMDConfirm.
        /// </summary>
        private RelayCommand cMDConfirm;

        /// <summary>
        /// Builds resultCMD for the current command code. Each branch checks that its required
        /// fields are not empty; on failure it shows a warning and returns early, so the dialog
        /// stays open. Codes with no branch leave resultCMD unchanged and still close the dialog
        /// with true.
        /// </summary>
        private void PerformCMDConfirm()
        {
            // Checks the raw length without trimming, so a single space counts as input and is
            // encoded as "20".
            if (formatcmd.cmd.Equals("F1"))//发送字符
            {
                if (contentStr1.Length > 0)
                {
                    string str1 = contentStr1;
                    string body1 = ToHexString(str1);
                    resultCMD = "F1" + body1;
                }
                else
                {
                    MessageBox.Show(StaticResource.GetAppResourceByKey("msg1", "请输入完整数据"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else if (formatcmd.cmd.Equals("F2"))//返回字符数据
            {
                if (contentStr1.Trim().Length > 0 && contentStr2.Length > 0)
                {
                    string num1 = contentStr1.Trim();
                    // Counts are written in decimal and padded to two digits. Example: count "5"
                    // and character "A" become "05" and "41", giving "F20541".
                    num1 = num1.PadLeft(2, '0');
                    string str1 = contentStr2;
                    str1 = ToHexString(str1);
                    // The field order differs by command: F2 puts the count before the character,
                    // while F4 below puts the character before the count.
                    resultCMD = "F2" + num1 + str1;
                }
                else
                {
                    MessageBox.Show(StaticResource.GetAppResourceByKey("msg1", "请输入完整数据"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else if (formatcmd.cmd.Equals("F3"))//要搜索的字符
            {
                if (contentStr1.Length > 0 && contentStr2.Length > 0)
                {
                    string body1 = contentStr1;
                    body1 = ToHexString(body1);
                    string body2 = contentStr2;
                    body2 = ToHexString(body2);
                    resultCMD = "F3" + body1 + body2;
                }
                else
                {
                    MessageBox.Show(StaticResource.GetAppResourceByKey("msg1", "请输入完整数据"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else if (formatcmd.cmd.Equals("E9"))//末尾删除字符数量
            {
                if (contentStr1.Trim().Length > 0)
                {
                    string body1 = contentStr1.Trim();
                    body1 = body1.PadLeft(2, '0');
                    resultCMD = "E9" + body1;
                }
                else
                {
                    MessageBox.Show(StaticResource.GetAppResourceByKey("msg1", "请输入完整数据"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else if (formatcmd.cmd.Equals("F4"))//发送特定字符多次
            {
                if (contentStr1.Length > 0 && contentStr2.Trim().Length > 0)
                {
                    string str1 = contentStr1;
                    str1 = ToHexString(str1);
                    string num1 = contentStr2.Trim();
                    num1 = num1.PadLeft(2, '0');
                    resultCMD = "F4" + str1 + num1;
                }
                else
                {
                    MessageBox.Show(StaticResource.GetAppResourceByKey("msg1", "请输入完整数据"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Warning);

                    return;
                }
            }
            else if (formatcmd.cmd.Equals("B3") || formatcmd.cmd.Equals("B4") || formatcmd.cmd.Equals("F7") || formatcmd.cmd.Equals("EA") || formatcmd.cmd.Equals("FC") || formatcmd.cmd.Equals("E5") || formatcmd.cmd.Equals("EC") || formatcmd.cmd.Equals("ED"))//无参数
            {
                // These codes take no arguments, so the result is just the two-character code.
                resultCMD = formatcmd.cmd;
            }
            else if (formatcmd.cmd.Equals("F5") || formatcmd.cmd.Equals("F6"))//向左/右移动字符数
            {
                if (contentStr1.Trim().Length > 0)
                {
                    string num1 = contentStr1.Trim();
                    // Example: F6 with input "3" gives "F603". Inputs are at most two digits, so
                    // the padding never lengthens a longer value.
                    num1 = num1.PadLeft(2, '0');
                    resultCMD = formatcmd.cmd + num1;
                }
                else
                {
                    MessageBox.Show(StaticResource.GetAppResourceByKey("msg1", "请输入完整数据"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else if (formatcmd.cmd.Equals("F8") || formatcmd.cmd.Equals("F9") || formatcmd.cmd.Equals("FE"))//向左/右搜索字符、比较字符
            {
                if (contentStr1.Length > 0)
                {
                    string str1 = contentStr1;
                    string body1 = ToHexString(str1);
                    resultCMD = formatcmd.cmd + body1;
                }
                else
                {
                    MessageBox.Show(StaticResource.GetAppResourceByKey("msg1", "请输入完整数据"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else if (formatcmd.cmd.Equals("B0") || formatcmd.cmd.Equals("B1") || formatcmd.cmd.Equals("B2"))//搜索/比较字符串
            {
                if (contentStr1.Length > 0)
                {
                    // GetLength counts tokens, not text characters, so a bracketed control token
                    // counts as one.
                    string strLength = GetLength(contentStr1).ToString() ?? "";
                    // Worked example for B0 with input "A B": the space is a token, so the length
                    // is 3, padded to "0003". The hex is "412042", giving "B00003412042".
                    strLength = strLength.PadLeft(4, '0');
                    string str1 = contentStr1;
                    str1 = ToHexString(str1);
                    resultCMD = formatcmd.cmd + strLength + str1;
                }
                else
                {
                    MessageBox.Show(StaticResource.GetAppResourceByKey("msg1", "请输入完整数据"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else if (formatcmd.cmd.Equals("E6") || formatcmd.cmd.Equals("E7"))//向左/右搜索字符
            {
                if (contentStr1.Length > 0)
                {
                    string str1 = contentStr1;
                    string body1 = ToHexString(str1);
                    resultCMD = formatcmd.cmd + body1;
                }
                else
                {
                    MessageBox.Show(StaticResource.GetAppResourceByKey("msg1", "请输入完整数据"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else if (formatcmd.cmd.Equals("FB"))//删除指定字符
            {
                if (contentStr1.Length > 0)
                {
                    string strLength = GetLength(contentStr1).ToString() ?? "";
                    // Same layout as the string commands, but the length field here is two digits
                    // wide.
                    strLength = strLength.PadLeft(2, '0');
                    string str1 = contentStr1;
                    str1 = ToHexString(str1);
                    resultCMD = formatcmd.cmd + strLength + str1;
                }
                else
                {
                    MessageBox.Show(StaticResource.GetAppResourceByKey("msg1", "请输入完整数据"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else if (formatcmd.cmd.Equals("E4"))//查找/替换字符组
            {
                if (contentStr1.Length > 0)
                {
                    string strLength = GetLength(contentStr1).ToString() ?? "";
                    strLength = strLength.PadLeft(2, '0');
                    string str1 = contentStr1;
                    str1 = ToHexString(str1);
                    resultCMD = formatcmd.cmd + strLength + str1;
                }
                else
                {
                    MessageBox.Show(StaticResource.GetAppResourceByKey("msg1", "请输入完整数据"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            // Reached only after a successful build; setting DialogResult closes the modal window
            // and makes ShowDialog return true.
            wnd.DialogResult = true;
        }

        /// <summary>
        /// Turns text into uppercase hex. Each special token found in listSpecialChar adds its
        /// table hex without the "0x" prefix. Every other piece is encoded with Encoding.Default
        /// and each byte is written with ToString("x"). Example: "x[0x7F]" splits into "x" and
        /// "[0x7F]" and gives "787F".
        /// </summary>
        private string ToHexString(string str)
        {
            // Splitting on every special token keeps the tokens as separate pieces, so the
            // exact-match IndexOf below can find them.
            var strlist = SplitAndKeep(str, listSpecialChar.ToArray()).ToList();
            string Hex = "";
            foreach (string s in strlist)
            {
                // SplitAndKeep already drops empty pieces; this check is a second guard.
                if (s.Equals(""))
                {
                    continue;
                }
                // Only a whole piece equal to a token matches. A piece such as "AB" is not in the
                // list and goes to the byte path.
                int i = listSpecialChar.IndexOf(s);
                if (i >= 0)
                {
                    // Relies on the two special lists lining up by index, as filled in
                    // initSpecialChar.
                    string singlehexstr = listSpecialCharHex[i].Replace("0x", "");
                    Hex += singlehexstr;
                }
                else
                {
                    // Encoding.Default decides the bytes, so a non-ASCII character may give a
                    // different number of bytes depending on the runtime and system code page.
                    byte[] byStr = Encoding.Default.GetBytes(s);
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in byStr)
                    {
                        // Each byte is written in lowercase hex, and the whole piece is uppercased
                        // afterwards.
                        sb.Append(b.ToString("x"));
                    }
                    Hex += sb.ToString().ToUpper();
                }
            }
            return Hex;
        }
        /// <summary>
        /// Counts characters the way the command expects: each special token counts as 1 and any
        /// other piece adds its string length. Example: "x[0x7F]" gives 1 + 1 = 2, while its raw
        /// text length is 7.
        /// </summary>
        private int GetLength(string str)
        {
            int num = 0;
            var strlist = SplitAndKeep(str, listSpecialChar.ToArray()).ToList();
            foreach (string s in strlist)
            {
                if (s.Equals(""))
                {
                    continue;
                }
                // Uses the same token matching as ToHexString, so the count agrees with the number
                // of units that method encodes.
                int i = listSpecialChar.IndexOf(s);
                if (i >= 0)
                {
                    num++;
                }
                else
                {
                    // Uses the UTF-16 length of the piece, not its encoded byte count.
                    num = num + s.Length;
                }
            }
            return num;
        }
        /// <summary>
        /// 割字符串，保留分割字符
        /// </summary>
        private string[] SplitAndKeep(string logicFormula, params string[] delims)
        {
            // Marker text placed around each delimiter so that Split keeps the delimiters as
            // separate items. It contains no regex special characters, so Regex.Split matches it
            // literally.
            string guidKey = "（【！分隔！】）";//生成唯一值，作为分隔值传入Split方法。（防止字符串分隔时，丢失关键值）
            var list = new string[0];
            if (!String.IsNullOrEmpty(logicFormula))
            {
                for (int i = 0; i < delims.Length; i++)
                {
                    // Delimiters are applied one after another in list order, each wrapped on both
                    // sides; Replace is a plain string replace, so brackets in tokens need no
                    // escaping.
                    logicFormula = logicFormula.Replace(delims[i], (guidKey + delims[i] + guidKey));
                }

                // Example: "A B" becomes "A", marker, " ", marker, "B", and splitting on the
                // marker gives "A", " ", "B".
                list = Regex.Split(logicFormula, guidKey, RegexOptions.IgnoreCase);
            }
            // Removes the empty strings left where markers touch or sit at the ends. Null or empty
            // input gives an empty array.
            return list.Where(s => !String.IsNullOrEmpty(s)).ToArray();
        }
    }
}
