/*
 * Lets a user enable up to six numbered options and reorder the ListView items that stand for
 * them. ShowUI reads a digit string, sets IsEnable1 to IsEnable6 for the digits present and moves
 * the matching ListView items into the order the digits give. The Up and Down commands then move
 * the selected item one place. Their can-execute state is refreshed whenever WPF's CommandManager
 * raises RequerySuggested.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuabeRex.UserControls
{
    class ucImageProViewModel : ObservableObject
    {
        /// <summary>
        /// Public backing fields for the lazily created CMDUp and CMDDown commands.
        /// </summary>
        public RelayCommand<ListView> cMDUp;
        public RelayCommand<ListView> cMDDown;

        /// <summary>
        /// Runs the parameterless constructor first, so the requery hook is in place before ShowUI
        /// reorders the list.
        /// </summary>
        public ucImageProViewModel(ListView listview, string parms) : this()
        {
            ShowUI(listview, parms);
        }

        /// <summary>
        /// Each digit 1 to 6 names the item that started at index digit-1, and the digit at
        /// position i moves that item to index i. shun[k] counts how many moves inserted an item
        /// ahead of item k, so k + shun[k] is its current index. That count stays right for items
        /// not yet placed, which are the only ones looked up when each digit appears once. Flags
        /// are only ever set to true here, never cleared.
        /// </summary>
        public void ShowUI(ListView listview, string parms)
        {
            int[] shun = new int[6];
            // Leading and trailing '0' characters are removed, so a leading zero takes up no
            // position. An interior '0' hits the continue below and leaves position i untouched.
            parms = parms.Trim(new char[] { '0' });

            for (int i = 0; i < parms.Length; i++)
            {
                switch (parms.Substring(i, 1))
                {
                    case "0":
                        continue;
                    case "1":
                        IsEnable1 = true;
                        break;
                    case "2":
                        IsEnable2 = true;
                        break;
                    case "3":
                        IsEnable3 = true;
                        break;
                    case "4":
                        IsEnable4 = true;
                        break;
                    case "5":
                        IsEnable5 = true;
                        break;
                    case "6":
                        IsEnable6 = true;
                        break;
                    default:
                        break;
                }
                if (i < parms.Length)
                {
                    // Example for "35": '3' moves item 2 from index 2 to 0 and bumps shun[0] and
                    // shun[1]. '5' then finds item 4 at 4 + shun[4] = 4 and inserts it at index 1.
                    int chose = int.Parse(parms.Substring(i, 1)) - 1;
                    ListViewItem luo = listview.Items[chose + shun[chose]] as ListViewItem;
                    // The item is already in place, so nothing shifted and shun stays unchanged.
                    if (listview.Items[i] == luo)
                        continue;
                    listview.Items.RemoveAt(chose + shun[chose]);
                    listview.Items.Insert(i, luo);

                    // Items that started before chose were pushed one place down by the insert.
                    // Items after it end at the same index, because the removal and the insert
                    // cancel out.
                    for (int j = 0; j < 6; j++)
                    {
                        if (chose > j)
                            shun[j]++;
                    }
                }
            }
        }

        public ucImageProViewModel()
        {
            CommandManager.RequerySuggested += CommandManager_RequerySuggested;
        }
        /// <summary>
        /// CommunityToolkit's RelayCommand does not listen to CommandManager by itself. This
        /// handler forwards each WPF requery to both commands so that CanUp and CanDown run again.
        /// </summary>
        private void CommandManager_RequerySuggested(object sender, System.EventArgs e)
        {
            CMDUp?.NotifyCanExecuteChanged();
            CMDDown?.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Created on first read; the ListView arrives as the command parameter.
        /// </summary>
        public RelayCommand<ListView> CMDUp
        {
            get
            {
                if (cMDUp == null)
                {
                    cMDUp = new RelayCommand<ListView>(Up, CanUp);
                    cMDUp?.NotifyCanExecuteChanged();
                }
                return cMDUp;
            }
        }

        /// <summary>
        /// Runs only when CanUp holds, so index is at least 1. Example: with A,B,C and C selected,
        /// removing leaves A,B, inserting at 1 gives A,C,B, and the selection follows to 1.
        /// </summary>
        private void Up(ListView obj)
        {
            int index = obj.SelectedIndex;
            object selectitem = obj.SelectedItem;
            obj.Items.RemoveAt(index);
            obj.Items.Insert(index - 1, selectitem);
            obj.SelectedIndex = index - 1;
        }
        private bool CanUp(ListView obj)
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
                    cMDDown?.NotifyCanExecuteChanged();
                }
                return cMDDown;
            }
        }
        /// <summary>
        /// Needs a selection (index not -1) that is not the last item, so the insert at index+1
        /// below stays within range.
        /// </summary>
        private bool CanDown(ListView obj)
        {
            return obj.SelectedIndex >= 0 && obj.SelectedIndex < obj.Items.Count - 1;
        }

        /// <summary>
        /// Example: with A,B,C and A selected, removing leaves B,C, inserting at 1 gives B,A,C, and
        /// the selection moves to 1.
        /// </summary>
        private void Down(ListView obj)
        {
            int index = obj.SelectedIndex;
            object selectitem = obj.SelectedItem;
            obj.Items.RemoveAt(index);
            obj.Items.Insert(index + 1, selectitem);
            obj.SelectedIndex = index + 1;
        }

        /// <summary>
        /// Each flag is set by the digit with the same number in ShowUI. SetProperty raises
        /// PropertyChanged only when the value actually changes.
        /// </summary>
        bool isEnable1;
        bool isEnable2;
        bool isEnable3;
        bool isEnable5;
        bool isEnable4;
        bool isEnable6;
        public bool IsEnable1 { get => isEnable1; set => SetProperty(ref isEnable1, value); }
        public bool IsEnable2 { get => isEnable2; set => SetProperty(ref isEnable2, value); }
        public bool IsEnable3 { get => isEnable3; set => SetProperty(ref isEnable3, value); }
        public bool IsEnable5 { get => isEnable5; set => SetProperty(ref isEnable5, value); }
        public bool IsEnable4 { get => isEnable4; set => SetProperty(ref isEnable4, value); }
        public bool IsEnable6 { get => isEnable6; set => SetProperty(ref isEnable6, value); }
    }
}
