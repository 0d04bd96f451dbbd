/*
 * View model for the output-data-format list. It holds eight DataFormatterOutDataFMT entries,
 * created in the constructor with the values 0 to 7 as their second argument. Its up and down
 * commands receive the ListView itself as their parameter and move the selected item one place.
 * ResortListViewItem rebuilds a ListView from the entries' Prior and Enable values. Both Up/Down
 * and the resort act on the ListView's Items directly, and the entries collection keeps its order.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuabeRex.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuabeRex.UserControls
{
    class ucOutDataFMTViewModel : ObservableObject
    {
        public RelayCommand<ListView> cMDUp;
        public RelayCommand<ListView> cMDDown;
        private ObservableCollection<DataFormatterOutDataFMT> dataFormatterOutDataFMTs=new ObservableCollection<DataFormatterOutDataFMT>();
        public ObservableCollection<DataFormatterOutDataFMT> DataFormatterOutDataFMTs
        {
            get => dataFormatterOutDataFMTs;
            set
            {
                dataFormatterOutDataFMTs = value;
                OnPropertyChanged(nameof(DataFormatterOutDataFMTs));
            }
        }

        public ucOutDataFMTViewModel()
        {
            // RelayCommand's CanExecuteChanged does not follow CommandManager on its own. Relaying
            // each RequerySuggested event lets the up/down buttons re-evaluate as the ListView
            // selection changes.
            CommandManager.RequerySuggested += CommandManager_RequerySuggested;
            for(int i = 0; i < 8; i++)
                DataFormatterOutDataFMTs.Add(
                    new DataFormatterOutDataFMT((byte)0, (byte)i));        
        }
        void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            CMDUp?.NotifyCanExecuteChanged();
            CMDDown?.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// The command is created on first read, so CanUp is only evaluated once a binding asks for
        /// it.
        /// </summary>
        public RelayCommand<ListView> CMDUp
        {
            get
            {
                if (cMDUp == null)
                {
                    cMDUp = new RelayCommand<ListView>(Up, CanUp);
                    CMDUp?.NotifyCanExecuteChanged();
                }
                return cMDUp;
            }
        }
        /// <summary>
        /// Item j of items is paired with entry j, so items needs at least eight elements. All
        /// enabled items come first, ordered by Prior from 0 to 7, then all disabled items in the
        /// same order. Ties keep index order. For example, an enabled entry with Prior 5 is placed
        /// ahead of a disabled one with Prior 0. Entries whose Prior lies outside 0..7, or whose
        /// Enable is neither 0 nor 1, are left out.
        /// </summary>
        public void ResortListViewItem(ListView obj, params ListViewItem[] items)
        {
           
            obj.Items.Clear();//清空原Items
            List<ListViewItem> listview1 = new List<ListViewItem>();
            List<ListViewItem> listview2 = new List<ListViewItem>();
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (DataFormatterOutDataFMTs[j].Prior == i && DataFormatterOutDataFMTs[j].Enable == 1)//按优先级将Item分类
                    {
                        listview1.Add(items[j]);
                    }
                    else if (DataFormatterOutDataFMTs[j].Prior == i && DataFormatterOutDataFMTs[j].Enable == 0)
                    {
                        listview2.Add(items[j]);
                    }
                }
            }
            for (int i = 0; i < listview1.Count; i++)
            {
                obj.Items.Add(listview1[i]);
            }
            for (int i = 0; i < listview2.Count; i++)
            {
                obj.Items.Add(listview2[i]);
            }
  
        }
        /// <summary>
        /// Swaps the selected item with the one above it. For example, a selection at index 2 is
        /// removed and reinserted at 1, then reselected. CanUp guarantees the index is at least 1.
        /// </summary>
        void Up(ListView obj)
        {
            var index = obj.SelectedIndex;
            var temp = obj.SelectedItem;
            obj.Items.RemoveAt(index);
            obj.Items.Insert(index - 1, temp);

            obj.SelectedIndex = index - 1;
        }
        bool CanUp(ListView obj)
        {
            return obj.SelectedIndex > 0;
        }
        public RelayCommand<ListView> CMDDown
        {
            get
            {
                if (cMDDown == null)
                {
                    cMDDown = new RelayCommand<ListView>(Down, CanDown);
                    CMDDown?.NotifyCanExecuteChanged();
                }
                return cMDDown;
            }
        }

        bool CanDown(ListView obj)
        {
            // Requires a selection that is not the last item, so the reinsert at index + 1 stays
            // within the list.
            return obj.SelectedIndex >= 0 && obj.SelectedIndex < obj.Items.Count - 1;
        }
        void Down(ListView obj)
        {
            var index = obj.SelectedIndex;
            var temp = obj.SelectedItem;
            obj.Items.RemoveAt(index);
            obj.Items.Insert(index + 1, temp);
            obj.SelectedIndex = index + 1;
        }
    }
}
