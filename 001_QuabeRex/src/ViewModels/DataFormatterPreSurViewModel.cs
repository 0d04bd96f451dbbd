/*
 * Manages up to 10 prefix/suffix groups for data formatting. The array constructor loads groups
 * from DataFormatter_PRE_SUF_PARAM entries, and the add and modify commands route each group
 * through DataFormatPreSurEditWindow. GetParams turns the list back into a fixed 10-slot array. A
 * smboslog of zero marks an unused slot in both directions, so padding written by GetParams is
 * dropped again when loaded.
 */
using Dornerix.MiraLin.Model;
using QuabeRex.Models;
using QuabeRex.Resource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using QuabeRex.Views;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace QuabeRex.ViewModels
{
    internal class DataFormatterPreSurViewModel : ObservableObject
    {
        //最大10组前后缀
        private ObservableCollection<DataFormatterPreSur> dataFormatterPreSurs = new ObservableCollection<DataFormatterPreSur>();

        public ObservableCollection<DataFormatterPreSur> DataFormatterPreSurs
        {
            get { return dataFormatterPreSurs; }
            set 
            { 
                dataFormatterPreSurs = value;
                OnPropertyChanged("DataFormatterPreSurs");
            }
        }

        /// <summary>
        /// Fixed slot count for GetParams; the Add enable rule repeats it as a literal 10.
        /// </summary>
        private int maxNum = 10; //最大值为10条


        public RelayCommand<object> CMDAdd
        {
            get
            {
                if (cMDAdd == null)
                {
                    // Add is enabled only below 10 groups. The requery handler is attached once,
                    // when the command is first created, so the enable state follows list changes.
                    cMDAdd = new RelayCommand<object>(PerformCMDAdd, obj => DataFormatterPreSurs.Count < 10);
                    CommandManager.RequerySuggested += (object sd, EventArgs args) => { cMDAdd.NotifyCanExecuteChanged(); };

                }
                return cMDAdd;
            }
        }
        private RelayCommand<object> cMDAdd;
        private void PerformCMDAdd(object obj)
        {
            var view = new DataFormatPreSurEditWindow(dataFormatterPreSurs);
            view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            bool? isConfirm = view.ShowDialog();
            if (isConfirm is true )
            {
                // A confirmed dialog adds its item only when SmboslogDisplay is set, and the
                // object the dialog edited is added as is, not copied.
                if((view.DataContext as DataFormatPreSurEditViewModel).DataItem.SmboslogDisplay != null)
                {
                    DataFormatterPreSurs.Add((view.DataContext as DataFormatPreSurEditViewModel).DataItem);
                }
            }
        }

        public ICommand CMDDel
        {
            get
            {
                if (cMDDel == null)
                {
                    cMDDel = new RelayCommand<object>(PerformCMDDel);
                }
                return cMDDel;
            }
        }
        private RelayCommand<object> cMDDel;
        private void PerformCMDDel(object obj)
        {
            // The parameter must be the group object itself; any other value is cast to null by
            // as.
            DataFormatterPreSurs.Remove(obj as DataFormatterPreSur);
        }

        public ICommand CMDModify
        {
            get
            {
                if (cMDModify == null)
                {
                    cMDModify = new RelayCommand<object>(PerformCMDModify);
                }
                return cMDModify;
            }
        }
        private RelayCommand<object> cMDModify;
        private void PerformCMDModify(object obj)
        {
            // The parameter is a boxed int index into the list, not the group itself; a non-int
            // parameter throws on the cast.
            if ((int)obj < 0 || (int)obj > 10) return;

            DataFormatterPreSur modifyItem = DataFormatterPreSurs[(int)obj];

            var view = new DataFormatPreSurEditWindow(modifyItem);
            view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            bool? isConfirm = view.ShowDialog();
            if (isConfirm is true)
            {
                // Assigning through the indexer swaps the slot, so the bound view receives a
                // replace notification.
                DataFormatterPreSurs[(int)obj] = (view.DataContext as DataFormatPreSurEditViewModel).DataItem;
            }

            // Re-evaluates Add's enable rule after the dialog closes.
            CMDAdd?.NotifyCanExecuteChanged();
        }

        public ICommand CMDClear
        {
            get
            {
                if(cMDClear == null)
                {
                    cMDClear = new RelayCommand<object>(PerformCMDClear);
                }
                return cMDClear;
            }
        }
        private RelayCommand<object> cMDClear;
        private void PerformCMDClear(object obj)
        {
            DataFormatterPreSurs.Clear();
        }

        public DataFormatterPreSurViewModel() { }

        public DataFormatterPreSurViewModel(DataFormatter_PRE_SUF_PARAM[] dataFormatter_preSufParams)
        {
            dataFormatterPreSurs.Clear();

            for (int index = 0; index < dataFormatter_preSufParams.Length; index++)
            {
                // Entries with smboslog 0 are skipped, but reading continues, so non-empty entries
                // after a gap are still loaded.
                if (dataFormatter_preSufParams[index].smboslog == 0) continue;

                this.dataFormatterPreSurs.Add(new DataFormatterPreSur(dataFormatter_preSufParams[index].smboslog, dataFormatter_preSufParams[index].prefix, dataFormatter_preSufParams[index].suffix));

            }
        }


        public DataFormatter_PRE_SUF_PARAM[] GetParams()
        {
            // Always returns 10 entries. Empty prefix or suffix strings become "\0", unused slots
            // get smboslog 0 with "\0" strings, and groups past the 10th are not written.
            DataFormatter_PRE_SUF_PARAM[] dataFormatter_PRE_SUF_PARAMs = new DataFormatter_PRE_SUF_PARAM[maxNum];
            for (int index = 0; index < maxNum; index++)
            {
                if(index < DataFormatterPreSurs.Count)
                {
                    dataFormatter_PRE_SUF_PARAMs[index] =
                        new DataFormatter_PRE_SUF_PARAM()
                        { 
                            smboslog = DataFormatterPreSurs[index].Smboslog,
                            prefix = string.IsNullOrEmpty(DataFormatterPreSurs[index].Prefix) ? "\0" : DataFormatterPreSurs[index].Prefix,
                            suffix = string.IsNullOrEmpty(DataFormatterPreSurs[index].Suffix) ? "\0" : DataFormatterPreSurs[index].Suffix
                        };
                }
                else
                {
                    dataFormatter_PRE_SUF_PARAMs[index] =
                        new DataFormatter_PRE_SUF_PARAM()
                        {
                            smboslog = (byte)0,
                            prefix = "\0",
                            suffix = "\0"
                        };
                }
            }

            return dataFormatter_PRE_SUF_PARAMs;
        }

    }
}
