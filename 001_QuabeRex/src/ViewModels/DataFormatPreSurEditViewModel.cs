/*
 * Backs the dialog that edits one prefix/suffix entry. The character command opens a character
 * picker for whichever field isPreFocus selects, limits the picker to the room left under 31
 * characters, and appends what was picked to DataItem's Prefix or Suffix.
 */
using QuabeRex.Models;
using QuabeRex.Views;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;

namespace QuabeRex.ViewModels
{
    internal class DataFormatPreSurEditViewModel : ObservableObject
    {
        private RelayCommand<string> cMDCharCommand;
        /// <summary>
        /// Length cap shared by the enable check and the picker; for example, a 10-character prefix
        /// leaves the picker room for 21.
        /// </summary>
        private int maxLength = 31;
        /// <summary>
        /// Chooses the target of the character command: true for Prefix, false for Suffix. It
        /// starts on Prefix.
        /// </summary>
        public bool isPreFocus = true;
        private DataFormatPreSurEditWindow dataFormatPreSurEditWindow;

        private DataFormatterPreSur dataItem = new DataFormatterPreSur();

        public DataFormatterPreSur DataItem
        {
            get { return dataItem; }
            set 
            { 
                dataItem = value;
                OnPropertyChanged("DataItem");
            }
        }

        public DataFormatPreSurEditViewModel(DataFormatPreSurEditWindow dataFormatPreSurEditWindow)
        {
            this.dataFormatPreSurEditWindow = dataFormatPreSurEditWindow;
            DataItem = new DataFormatterPreSur();
        }

        public DataFormatPreSurEditViewModel(DataFormatPreSurEditWindow dataFormatPreSurEditWindow, DataFormatterPreSur item)
        {
            this.dataFormatPreSurEditWindow = dataFormatPreSurEditWindow;
            DataItem = item;
        }

        public RelayCommand<string> CMDCharCommand
        {
            get
            {
                if(cMDCharCommand == null)
                {
                    cMDCharCommand = new RelayCommand<string>(AddMatchStr, CanAddMatchStr);
                }
                return cMDCharCommand;
            }
        }
        private bool CanAddMatchStr(string str)
        {
            // The command parameter is what is measured here, not DataItem; a null or empty
            // parameter keeps the command enabled.
            if (!string.IsNullOrEmpty(str) && str.Length >= maxLength)
                return false;
            return true;
        }
        private void AddMatchStr(string str)
        {
            SelectCharWindow view;
            if (isPreFocus == false) {
                view = new SelectCharWindow(maxLength - dataItem.Suffix.Length);
                view.Title = "后缀字符";
            }
            else
            { 
                view = new SelectCharWindow(maxLength - dataItem.Prefix.Length);
                view.Title = "前缀字符";
            }
            // Setting the owner keeps the picker above the edit dialog.
            view.Owner = dataFormatPreSurEditWindow;
            bool? isConfirm = view.ShowDialog();
            if (isConfirm is true)
            {
                string outStr = (view.DataContext as SelectCharViewModel).Originstring;
                if (isPreFocus == false)
                {
                    dataItem.Suffix += outStr;
                    // Moves the caret to the end of the box's current text after the append.
                    dataFormatPreSurEditWindow.tbxSur.SelectionStart = dataFormatPreSurEditWindow.tbxSur.Text.Length;
                }
                else
                {
                    dataItem.Prefix += outStr;
                    dataFormatPreSurEditWindow.tbxPre.SelectionStart = dataFormatPreSurEditWindow.tbxPre.Text.Length;
                }
            }
        }
    }
}
