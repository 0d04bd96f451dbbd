/*
 * Backs a terminal window that sends text commands to a connected scanner and logs command and
 * response pairs. Text typed into SendCMDString goes out through CMDSend, while the trigger on and
 * off buttons call the scanner directly. Each of these sends records in TerminalString the command
 * word that AddData compares against when called with judge set. AddData appends numbered,
 * time-stamped ResponseData rows to ResponseDatas and drops the oldest once the list grows past
 * maxNum. Button enablement depends on the scanner connection and the window's CANTON check,
 * re-evaluated on each WPF CommandManager requery.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.Common;
using Dornerix.MiraLin.Communication;
using QuabeRex.Views;
using System;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace QuabeRex.ViewModels
{
    public class TerminalViewModel : ObservableObject
    {
        private MiraLin.DornerixScanner scanner;
        TerminalWindow wind;

        /// <summary>
        /// Bound log rows; numbering in AddData relies on the last row holding the highest DataNum.
        /// </summary>
        public ObservableCollection<ResponseData> ResponseDatas { get; set; } = new ObservableCollection<ResponseData>();

        private String sendCMDString;

        /// <summary>
        /// Command word of the most recent send, empty until the first one.
        /// </summary>
        public string TerminalString = "";

        /// <summary>
        /// The toolkit's RelayCommand does not listen to CommandManager by itself, so this
        /// subscription is what lets WPF requeries refresh CanExecute of the send and both trigger
        /// commands.
        /// </summary>
        public TerminalViewModel(TerminalWindow wind, MiraLin.DornerixScanner scanner)
        {
            this.scanner = scanner;
            CommandManager.RequerySuggested += CommandManager_RequerySuggested;
            this.wind = wind;
        }

        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            CMDSendCommand?.NotifyCanExecuteChanged();
            CMDTriggerOFF?.NotifyCanExecuteChanged();
            CMDTriggerON?.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Leaves scanner and wind null; CanCMDSend then reports false.
        /// </summary>
        public TerminalViewModel()
        { }

        public String SendCMDString
        {
            get { return sendCMDString; }
            set { sendCMDString = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// With judge true the entry is discarded unless dataCmd equals TerminalString. The new
        /// DataNum is one more than the last row's, so numbering keeps rising after trimming: with
        /// rows 5 to 9 present the next is 10, and an empty list restarts at 1.
        /// </summary>
        public void AddData(string dataCmd, string dataResponse, bool judge = false)
        {
            if (judge)
            {
                if (dataCmd != TerminalString) return;
            }
            // Removes the oldest row before each add once the list holds more than maxNum rows.
            if (ResponseDatas.Count > maxNum)
            {
                ResponseDatas.RemoveAt(0);
            }

            if (ResponseDatas.Count > 0)
            {
                AddData(ResponseDatas[ResponseDatas.Count - 1].DataNum + 1, DateTime.Now, dataCmd, dataResponse);
            }
            else
            {
                AddData(1, DateTime.Now, dataCmd, dataResponse);
            }
        }

        int maxNum = 1000;
        /// <summary>
        /// Appends a row with the given number and time as they are, with no trimming or judge
        /// filtering.
        /// </summary>
        public void AddData(int dataNum, DateTime dataTime, string dataCmd, string dataResponse)
        {
            ResponseDatas.Add(new ResponseData(dataNum, dataTime, dataCmd, dataResponse));
        }

        RelayCommand<Object> cMDSendCommand;
        public RelayCommand<Object> CMDSendCommand
        {
            get
            {
                return cMDSendCommand ?? (cMDSendCommand = new RelayCommand<object>(CMDSend, CanCMDSend));
            }
        }

        private bool CanCMDSend(object obj)
         => scanner != null && scanner.IsConnect == true && !string.IsNullOrEmpty(SendCMDString);


        /// <summary>
        /// The text before the first '|' becomes TerminalString, so "ABC|1" gives "ABC". If the
        /// text holds both '[' and ']', or that prefix is not an EnumCommandWord name, the whole
        /// text is converted by SpecialCharListHepler.stringToBytes, decoded as ASCII and sent with
        /// 0 as the second argument. Otherwise it is sent unchanged with 5000.
        /// </summary>
        private void CMDSend(Object commandParameter)
        {
            TerminalString = SendCMDString.Split('|')[0];
            if (SendCMDString.Contains("[") && SendCMDString.Contains("]")
                || !Enum.TryParse(TerminalString, out EnumCommandWord _enumCommandWord))
            {
                if (scanner.SendCMD(Encoding.ASCII.GetString(SpecialCharListHepler.stringToBytes(SendCMDString)), 0) == 0)
                {

                }
            }
            else
            {
                if (scanner.SendCMD(SendCMDString, 5000) == 0)
                {

                }
            }
        }

        RelayCommand<object> cMDTriggerON;
        public RelayCommand<object> CMDTriggerON
        {
            get
            {
                return cMDTriggerON ?? (cMDTriggerON = new RelayCommand<object>(CMDTriON, CanCMDTriON));
            }
        }

        /// <summary>
        /// Both trigger commands require the window's CANTON check as well as a connected scanner.
        /// </summary>
        private bool CanCMDTriON(object obj) => wind.CANTON() && scanner != null && scanner.IsConnect == true;

        /// <summary>
        /// TerminalString is set after StartTrigger, so judged entries for BSLONXX are kept from
        /// then on.
        /// </summary>
        private void CMDTriON(object obj)
        {
            scanner.StartTrigger();
            TerminalString = "BSLONXX";
        }

        RelayCommand<object> cMDTriggerOFF;
        public RelayCommand<object> CMDTriggerOFF
        {
            get
            {
                return cMDTriggerOFF ?? (cMDTriggerOFF = new RelayCommand<object>(CMDTriOFF, CanCMDTriOFF));
            }
        }

        private bool CanCMDTriOFF(object obj) => scanner != null && scanner.IsConnect == true && wind.CANTON();

        /// <summary>
        /// Stops the trigger and switches TerminalString to BSLOFFX for judged AddData calls.
        /// </summary>
        private void CMDTriOFF(object obj)
        {
            scanner.StopTrigger();
            TerminalString = "BSLOFFX";
        }
        //Handling the closing confirmation of windows
        public void OnCloseing(bool flag, bool flag1)
        {
            if (scanner.IsOnPreview & flag)
                scanner.StopReview();//Close the preview
            if (scanner.IsOnTest) scanner.StopTest();//End the test
            if (flag1)
                scanner.StopTrigger();//Close trigger
        }
        RelayCommand cMDCharCommand;
        public RelayCommand CMDCharCommand
        {
            get
            {
                return cMDCharCommand ?? (cMDCharCommand = new RelayCommand(CMDChar));
            }
        }

        /// <summary>
        /// Shows the character picker modally and, on OK, appends its Appendstring to the window's
        /// command text box.
        /// </summary>
        private void CMDChar()
        {
        SelectCharWindow selectCharWindow = new SelectCharWindow();
        if (selectCharWindow.ShowDialog() == true)
        {
            wind.tbxCommand.Text += (selectCharWindow.DataContext as SelectCharViewModel).Appendstring;
        }
        }

    RelayCommand cMDDataGridClear;
        public RelayCommand CMDDataGridClear
        {
            get
            {
                if (cMDDataGridClear == null)
                {
                    // Created on first access; the extra RequerySuggested handler keeps Clear
                    // disabled while the log is empty.
                    cMDDataGridClear = new RelayCommand(() => ResponseDatas.Clear(), () => { return ResponseDatas != null && ResponseDatas.Count > 0; });
                    CommandManager.RequerySuggested += (sd, args) => cMDDataGridClear.NotifyCanExecuteChanged();
                }
                return cMDDataGridClear;
            }
        }
    }
}
