/*
 * Edits a list of data-edit rules for the data-edit detail window, each pairing match criteria
 * (code id, terminal, length) with a command string. The two-argument constructor loads the rows
 * from an array of DataEdit_DataEdit_Detail entries. The window binds to DataEditDetails and
 * DataEditItem, and GetParams packs the rows back into a 16-slot array. DataEditItem is a scratch
 * copy: selecting a row copies it in, Add appends a new copy of it, and Modify writes its fields
 * onto the chosen row. Add and Modify are enabled only while that scratch item holds a positive
 * code id, a positive terminal and a non-empty command.
 */
using Dornerix.MiraLin.Model;
using QuabeRex.Models;
using QuabeRex.Resource;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using QuabeRex.Views;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows.Controls;

namespace QuabeRex.ViewModels
{
    internal class DataEditDetailViewModel : ObservableObject
    {
        /// <summary>
        /// Rows shown in the grid; GetParams writes at most the first 16 of them. The setter raises
        /// no change notification, so a replaced collection is not seen by bindings and the code
        /// changes this one in place.
        /// </summary>
        private ObservableCollection<DataEditDetail> dataEditDetails = new ObservableCollection<DataEditDetail>();

        public ObservableCollection<DataEditDetail> DataEditDetails
        {
            get { return dataEditDetails; }
            set { dataEditDetails = value; }
        }

        /// <summary>
        /// Scratch item behind the edit fields. Add and row selection both copy rather than share
        /// this object, so typing here does not change a row until Modify runs.
        /// </summary>
        private DataEditDetail dataEditItem = new DataEditDetail();

        public DataEditDetail DataEditItem
        {
            get { return dataEditItem; }
            set 
            { 
                dataEditItem = value;
                OnPropertyChanged("DataEditItem");
            }
        }

        DataEditDetailWindow view = null; //资料编辑界面关联

        /// <summary>
        /// Fixed slot count of the array GetParams returns; CanPerformCMDAdd repeats the same limit
        /// as a literal 16.
        /// </summary>
        private int maxNum = 16; //最大值为16条

        public DataEditDetailViewModel()
        {
            
        }

        public DataEditDetailViewModel(DataEditDetailWindow dataEditDetailWindow, DataEdit_DataEdit_Detail[] dataEdit_dataEditDetails)
        {
            view = dataEditDetailWindow;

            DataEditDetails.Clear();

            for (int index = 0; index < dataEdit_dataEditDetails.Length; index++)
            {
                // Rows are read only up to the first entry whose code id, terminal, match length
                // and len are all zero. That entry and everything after it are skipped, even
                // non-zero ones.
                if(dataEdit_dataEditDetails[index].match_code_id==0
                   && dataEdit_dataEditDetails[index].match_terminal == 0 
                   && dataEdit_dataEditDetails[index].match_length == 0 
                   && dataEdit_dataEditDetails[index].len == 0)
                {
                    break;
                }

                this.DataEditDetails.Add(
                    new DataEditDetail(dataEdit_dataEditDetails[index].match_code_id,
                    dataEdit_dataEditDetails[index].match_terminal, 
                    dataEdit_dataEditDetails[index].match_length, 
                    dataEdit_dataEditDetails[index].cmd, 
                    dataEdit_dataEditDetails[index].len)
                    );
            }

            // CommunityToolkit RelayCommand raises CanExecuteChanged only when told to, so WPF's
            // requery event is relayed to let Add and Modify re-evaluate their enable rules as the
            // edit fields change.
            CommandManager.RequerySuggested += CommandManager_RequerySuggested;
        }

        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            CMDAdd?.NotifyCanExecuteChanged();
            CMDModify?.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Always returns exactly 16 entries: the rows in order, then padding entries with zero ids
        /// and a "\0" command; rows past the 16th are not written. The len field is taken from
        /// Cmd.Length, not from the row's Length property, so Cmd "AB" gives len 2.
        /// </summary>
        internal DataEdit_DataEdit_Detail[] GetParams()
        {
            DataEdit_DataEdit_Detail[] dataEdit_DataEdits = new DataEdit_DataEdit_Detail[maxNum];
            for (int index = 0; index < maxNum; index++)
            {
                if(index < this.DataEditDetails.Count)
                {
                    dataEdit_DataEdits[index] =
                        new DataEdit_DataEdit_Detail(
                            DataEditDetails[index].MatchCodeId,
                            DataEditDetails[index].MatchTerminal,
                            DataEditDetails[index].MatchLength,
                            DataEditDetails[index].Cmd,
                            (UInt32)DataEditDetails[index].Cmd.Length);
                }
                else
                {
                    dataEdit_DataEdits[index] =
                    new DataEdit_DataEdit_Detail(0,0,0, "\0" , 0);
                }
            }

            return dataEdit_DataEdits;
        }

        /// <summary>
        /// 清除编辑命令
        /// </summary>
        public ICommand CMDClearDataEditCMD
        {
            get
            {
                if(cMDClearDataEditCMD == null)
                {
                    cMDClearDataEditCMD = new RelayCommand(PerformCMDClearDataEditCMD);
                }
                return cMDClearDataEditCMD;
            }
        }
        private RelayCommand cMDClearDataEditCMD;
        private void PerformCMDClearDataEditCMD()
        {
            // Resets the command to a single NUL character, the same empty marker GetParams uses
            // for padding and the Add rule rejects.
            DataEditItem.Cmd = "\0";
            DataEditItem.Length = 0;
        }

        public ICommand CMDSelectedItemChanged
        {
            get
            {
                if(cMDSelectedItemChanged == null)
                {
                    cMDSelectedItemChanged = new RelayCommand<DataEditDetail>(PerformCMDSelectedItemChanged);
                }
                return cMDSelectedItemChanged;
            }
        }
        private RelayCommand<DataEditDetail> cMDSelectedItemChanged;
        private void PerformCMDSelectedItemChanged(DataEditDetail item)
        {
            if(item == null) return;
            // Copies the selected row so changes to the edit fields stay off the row until Modify
            // runs; a null selection is ignored.
            DataEditItem = new DataEditDetail(item.MatchCodeId, item.MatchTerminal, item.MatchLength, item.Cmd, item.Length);
        }

        public ICommand CMDDel
        {
            get
            {
                if(cMDDel == null)
                {
                    cMDDel = new RelayCommand<DataEditDetail>(PerformCMDDel);
                }
                return cMDDel;
            }
        }
        private RelayCommand<DataEditDetail> cMDDel;
        private void PerformCMDDel(DataEditDetail item)
        {
            DataEditDetails.Remove(item);
            // Resetting ItemsSource on the grid named dg, through the window passed to the
            // two-argument constructor, forces the grid to redraw after the removal.
            view.dg.ItemsSource = null;
            view.dg.ItemsSource = DataEditDetails;
        }

        public RelayCommand CMDAdd
        {
            get
            {
                if(cMDAdd == null)
                {
                    cMDAdd = new RelayCommand(PerformCMDAdd, CanPerformCMDAdd);
                }
                return cMDAdd;
            }
        }
        private RelayCommand cMDAdd;
        private bool CanPerformCMDAdd()
        {
            // Example: code id 1, terminal 13 and Cmd "AT" with 15 rows enables Add; the same with
            // 16 rows, or with Cmd "\0", disables it. MatchLength is not checked.
            if ((
                    DataEditItem.MatchCodeId > 0                                                        //协议ID 匹配
                    && DataEditItem.MatchTerminal > 0                                                   //终止符 匹配
                    && !string.IsNullOrEmpty(DataEditItem.Cmd) && DataEditItem.Cmd != "\0"              //命令字符非空
                    && DataEditDetails.Count < 16 && DataEditItem.Cmd.Length < 64
                  )
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private void PerformCMDAdd()
        {
            // A fresh object is built so the new row does not share DataEditItem, and later edits
            // in the fields leave the row untouched.
            DataEditDetail dataEditDetail = new DataEditDetail();
            dataEditDetail.MatchCodeId = DataEditItem.MatchCodeId;
            dataEditDetail.MatchTerminal = DataEditItem.MatchTerminal;
            dataEditDetail.MatchLength = DataEditItem.MatchLength;
            dataEditDetail.Length = DataEditItem.Length;
            dataEditDetail.Cmd = DataEditItem.Cmd;
            DataEditDetails.Add(dataEditDetail);
        }

        private RelayCommand<DataEditDetail> cMDModify;
        public RelayCommand<DataEditDetail> CMDModify
        {
            get
            {
                if (cMDModify == null)
                {
                    cMDModify = new RelayCommand<DataEditDetail>(PerformCMDModify, (item)=> 
                    {
                        try
                        {
                            // Same field rules as Add but with no row limit, since Modify does not
                            // grow the list. It also rejects commands made only of NULs, such as
                            // "\0\0".
                            bool flag = (
                                    DataEditItem.MatchCodeId > 0                                                        //协议ID 匹配
                                    && DataEditItem.MatchTerminal > 0                                                   //终止符 匹配
                                    && !string.IsNullOrEmpty(DataEditItem.Cmd) && !string.IsNullOrEmpty(DataEditItem.Cmd.TrimEnd('\0'))   //命令字符非空
                                    && DataEditItem.Cmd != "\0"
                                    && DataEditItem.Cmd.Length < 64
                                  );
                            return item != null && flag;
                        }
                        catch 
                        {
                            // Any exception while evaluating, such as a null DataEditItem,
                            // disables the command instead of propagating.
                            return false;
                        }
                    });
                }
                return cMDModify;
            }
        }
        private void PerformCMDModify(DataEditDetail item)
        {
            if (item == null) return;
            // Fields are written onto the existing row in place, so its position in the list is
            // kept.
            item.MatchCodeId = DataEditItem.MatchCodeId;
            item.MatchTerminal = DataEditItem.MatchTerminal;
            item.MatchLength = DataEditItem.MatchLength;
            item.Length = DataEditItem.Length;
            item.Cmd = DataEditItem.Cmd;
        }

        public ICommand CMDClear
        {
            get
            {
                if(cMDClear == null)
                {
                    cMDClear = new RelayCommand(PerformCMDClear);
                }
                return cMDClear;
            }
        }
        private RelayCommand cMDClear;
        private void PerformCMDClear()
        {
            DataEditDetails.Clear();
        }

        public ICommand CMDSelectFormatCMD
        {
            get
            {
                if(cMDSelectFormatCMD == null)
                {
                    cMDSelectFormatCMD = new RelayCommand(PerformCMDSelectFormatCMD);
                }
                return cMDSelectFormatCMD;
            }
        }
        private RelayCommand cMDSelectFormatCMD;
        private void PerformCMDSelectFormatCMD()
        {
            // Two modal dialogs run in sequence: pick a format command, then fill in its input.
            // Cancelling either one leaves Cmd unchanged.
            var view = new FormatSelectCMDWindow();
            view.Title = StaticResource.GetAppResourceByKey("FormatSelectCMD_SelectCommand", null);
            bool? isConfirm = view.ShowDialog();
            if(isConfirm is true)
            {
                FormatCMDModel formatCMD = view.SelectFormatCMD();
                var view2 = new FormatInputCMDWindow(formatCMD);
                view2.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                isConfirm = view2.ShowDialog();
                if (isConfirm is true)
                {
                    // The result is appended, not replaced. NULs are then trimmed from both ends
                    // unless Cmd is exactly "\0", so after Clear, "\0" plus "ABC" gives "\0ABC",
                    // which is trimmed to "ABC". Length is not updated here.
                    DataEditItem.Cmd += (view2.DataContext as FormatInputCMDViewModel).resultCMD;
                    if(DataEditItem.Cmd != "\0")
                    {
                        DataEditItem.Cmd = DataEditItem.Cmd.Trim('\0');
                    }
                }
            }
        }
    }
}
