/*
 * Hosts a dialog bound to a CombineNetWorkViewModel built from this window, the device item, the
 * model and the list passed in. The code-behind only handles view concerns: it pulls integer spin
 * boxes back into range when validation fails, closes with a false result on cancel, and queries
 * the confirm command as text changes.
 */
using Dornerix.Common;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace QuabeRex.Views
{
    /// <summary>
    /// CombineNetWorkWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CombineNetWorkWindow : Window
    {
        public CombineNetWorkWindow(DeviceInfoModel currentItem,CombineNetWorkModel combineNetWorkModel,ObservableCollection<CombineNetWorkDevViewModel> combineNetList)
        {
            InitializeComponent();
           
            DataContext = new CombineNetWorkViewModel(this,currentItem,combineNetWorkModel,combineNetList);
        }

        /// <summary>
        /// Handles validation errors from an Xceed IntegerUpDown by matching the failing rule's
        /// type name. Over the maximum, the value, text and tooltip are set to Maximum; under the
        /// minimum, the same is done with Minimum. Any other error rewrites the text from the
        /// current Value, discarding the bad entry. For example, typing 300 with Maximum 255 leaves
        /// 255.
        /// </summary>
        private void IntBox_Error(object sender, ValidationErrorEventArgs e)
        {

            Console.WriteLine(e.Error.RuleInError.ToString());
            if (e.Error.RuleInError.ToString().Contains("IsLessThanOrEqualToMaxRule"))
            {
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Value = (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Maximum;
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Text = (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Maximum.ToString();
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).ToolTip = string.Format("最大值为{0}", (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Maximum);
            }
            else if (e.Error.RuleInError.ToString().Contains("IsGreaterThanOrEqualToMinRule"))
            {
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Value = (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Minimum;
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Text = (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Minimum.ToString();
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).ToolTip = string.Format("最小值为{0}", (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Minimum);
            }
            else
            {
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Text = (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Value.ToString();
            }
        }

        /// <summary>
        /// Cancel path: setting DialogResult closes the dialog, and ShowDialog returns false.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Queries the confirm command on each text change; the returned value is not used here.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as CombineNetWorkViewModel).CMDConfirm.CanExecute(null);
        }
    }
}
