/*
 * Hosts a list view whose items each carry a check box and a Tag string, with a view model
 * attached as DataContext. Clicking anywhere inside an item selects that item by finding it
 * through the visual tree. GetImagePro reads the checked items in list order and joins their Tags
 * into a code of at least eight characters, padded on the right with '0'. Its overload also
 * reports whether anything was checked.
 */
using QuabeRex.Helper;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Dornerix.MiraLin.Model;
using System.Windows;
using Dornerix.MiraLin;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// ImageProControl.xaml 的交互逻辑
    /// </summary>
    public partial class ucImageProControl : UserControl
    {
        /// <summary>
        /// Gives the view model both the list view and the string passed in, so it can work with
        /// the items directly; InitializeComponent must run first so that mlistView exists.
        /// </summary>
        public ucImageProControl(string para)
        {
            InitializeComponent();
            this.DataContext = new ucImageProViewModel(mlistView, para);
        }

        public ucImageProControl()
        {
            InitializeComponent();
            this.DataContext = new ucImageProViewModel();
        }

        #region 
        /// <summary>
        /// Runs in the preview phase, before the list's own mouse handling. It climbs from the
        /// clicked element through its visual parents until it reaches a ListViewItem or the tree
        /// root. A click outside any item leaves the index at -1 and changes nothing. Otherwise the
        /// selected index is the item's position among the children of its visual parent.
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
        /// Each ListViewItem must contain a CheckBox in its visual tree. The Tags of checked items
        /// are joined in list order, so with Tags "1" and "3" checked the result is "13000000".
        /// PadRight only lengthens, so a joined string longer than eight characters comes back
        /// unchanged.
        /// </summary>
        public string GetImagePro()
        {
            string imagePro = "";
            for (int i = 0; i < mlistView.Items.Count; i++)
            {
                CheckBox cbo = DependencyObjectHelper.FindVisualChild<CheckBox>(mlistView.Items[i] as ListViewItem);
                if (cbo.IsChecked == true)
                    imagePro += (mlistView.Items[i] as ListViewItem).Tag.ToString();
            }
            if (string.IsNullOrEmpty(imagePro))
            {
                return "00000000";
            }
            else
                return imagePro.PadRight(8, '0');
        }

        /// <summary>
        /// Returns the same string as GetImagePro(); isEnable is 0 when no item is checked and 1
        /// otherwise.
        /// </summary>
        public string GetImagePro(out byte isEnable)
        {
            string imagePro = "";
            for (int i = 0; i < mlistView.Items.Count; i++)
            {
                CheckBox cbo = DependencyObjectHelper.FindVisualChild<CheckBox>(mlistView.Items[i] as ListViewItem);
                if (cbo.IsChecked == true)
                    imagePro += (mlistView.Items[i] as ListViewItem).Tag.ToString();
            }
            if (string.IsNullOrEmpty(imagePro))
            {
                isEnable = 0;
                return "00000000";
            }
            else
            {
                isEnable = 1;
                return imagePro.PadRight(8, '0');
            }
        }
    }
}
