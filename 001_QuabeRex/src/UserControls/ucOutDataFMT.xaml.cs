/*
 * Hosts a list view of ListViewItems, each with a CheckBox as its content and a numeric Tag,
 * backed by ucOutDataFMTViewModel. Clicking inside an item selects it. ResortListViewItem passes
 * the eight named items, in a fixed order, to the view model's method of the same name. GetParmas
 * turns the current list order and check states into a sixteen-slot format table.
 */
using Dornerix.MiraLin.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// ucOutDataFMT.xaml 的交互逻辑
    /// </summary>
    public partial class ucOutDataFMT : UserControl
    {
        public ucOutDataFMT()
        {
            InitializeComponent();
            this.DataContext = new ucOutDataFMTViewModel();
        }

        #region 
        /// <summary>
        /// Uses the same visual-tree walk as the image control: it climbs from the clicked element
        /// to its ListViewItem, if there is one, and selects that item by its position among its
        /// visual parent's children.
        /// </summary>
        private void MlistView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            //点击点索引
            int index = -1;

            DependencyObject dpo = e.OriginalSource as DependencyObject;
            //如果点击了空白处，定位为非法值-1。
            if (null == dpo)
                return;
            //如果点击到非空白处，一层一层往上判断，看是否超过了当前listview。
            //如果发现某层父级是子项，则判断当前索引
            do
            {
                //层级递进。
                dpo = VisualTreeHelper.GetParent(dpo);
                if (null == dpo)
                {
                    break;
                }
                //判断是否到这些层级嘛。  
                //如果层级里有子项
                if (dpo.GetType() == typeof(ListViewItem))
                {
                    //判断那些子项的索引。
                    DependencyObject itemsHost = VisualTreeHelper.GetParent(dpo);
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(itemsHost); i++)
                    {
                        if (dpo == VisualTreeHelper.GetChild(itemsHost, i))
                        {
                            index = i;
                            break;
                        }
                    }
                    break;
                }
            } while (dpo != null);
            if (index > -1)
            {
                mlistView.SelectedIndex = index;
            }
        }

        #endregion

        /// <summary>
        /// The order of the array is fixed here and does not depend on the current order of the
        /// list.
        /// </summary>
        public void ResortListViewItem()
        {
            (this.DataContext as ucOutDataFMTViewModel).ResortListViewItem(mlistView, new ListViewItem[8] { item前缀, item条码数据, item条码类型, itemAIMID, item解码时间, item条码数据长度, item坐标, item后缀 });
        }

        #region        
        /// <summary>
        /// 读取界面选中的参数 
        /// </summary>

        public DataFormatter_OutData_FMT[] GetParmas()
        {
            // Slots 8 to 15 always end as (0, 0). Slots 0 to 7 are chosen by each item's Tag, not
            // by its list position. Each entry holds the check state as 1 or 0 and the item's
            // current list position i. So a checked item at position 2 with Tag "0" gives
            // outData_FMTs[0] = (1, 2). The list needs at least eight items, and each Tag must
            // parse as an int.
            DataFormatter_OutData_FMT[] outData_FMTs = new DataFormatter_OutData_FMT[16];
            for (int i = 0; i < 16; i++)
            {
                if (i >= 8)
                {
                    outData_FMTs[i] = new DataFormatter_OutData_FMT(0, 0);
                    continue;
                }
                bool? iSelected = ((mlistView.Items[i] as ListViewItem).Content as CheckBox).IsChecked;
                int cusSortID = int.Parse((mlistView.Items[i] as ListViewItem).Tag.ToString());
                if (iSelected == true)
                {
                    outData_FMTs[cusSortID] = new Dornerix.MiraLin.Model.DataFormatter_OutData_FMT(1, (byte)i);
                }
                else
                {
                    outData_FMTs[cusSortID] = new Dornerix.MiraLin.Model.DataFormatter_OutData_FMT(0, (byte)i);
                }
            }
            return outData_FMTs;
        }
        #endregion
    }
}
