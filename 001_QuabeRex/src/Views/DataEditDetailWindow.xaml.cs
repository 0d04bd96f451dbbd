/*
 * Code-behind for a dialog that edits an array of DataEdit_DataEdit_Detail rules, with the editing
 * state held in a DataEditDetailViewModel. The array constructor fills the code type and interface
 * combo boxes from StaticResource, then hands both the window and the rules to the view model. A
 * grid selection is forwarded to the view model's selection command. The confirm button closes the
 * dialog with a true result, after which the caller reads the edited rules back through GetParams.
 */
using Dornerix.MiraLin.Model;
using QuabeRex.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Xceed.Wpf.Toolkit;
using System.Windows.Controls;
using QuabeRex.Resource;
using System.Windows.Input;

namespace QuabeRex.Views
{
    /// <summary>
    /// DataEditDetailWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DataEditDetailWindow : Window
    {
        public DataEditDetailWindow()
        {
            InitializeComponent();
            this.DataContext = new DataEditDetailViewModel();
        }

        public DataEditDetailWindow(DataEdit_DataEdit_Detail[] dataEdit_dataEditDetails)
        {
            InitializeComponent();
            // Copies BarCodeTypePreSuff into a new Dictionary<uint, string> for the combo box; Add
            // throws ArgumentException if the source yields the same key twice.
            Dictionary<uint, string> preSuffDictItem = new Dictionary<uint, string>();
            foreach(var item in StaticResource.BarCodeTypePreSuff)
            {
                preSuffDictItem.Add(item.Key, item.Value);
            }
            this.cbxcodetype.ItemsSource = preSuffDictItem;
            this.cbxinterface.ItemsSource = StaticResource.IntefaceType;
            // The view model is created after both ItemsSource values are set, and it gets this
            // window as well as the rules.
            this.DataContext = new DataEditDetailViewModel(this, dataEdit_dataEditDetails);
        }

        private void dg_LoadingRow(object sender, DataGridRowEventArgs e)
        {
        }

        /// <summary>
        /// Loads the selected rule into the edit form, so Modify starts from that rule.
        /// </summary>
        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (this.DataContext as DataEditDetailViewModel)?.CMDSelectedItemChanged.Execute(dg.SelectedItem);
        }

        //点击确定按钮
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // For a window opened with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return true.
            this.DialogResult = true;           
        }


        /// <summary>
        /// 调用函数，生成所有的参数
        /// </summary>
        internal DataEdit_DataEdit_Detail[] GetParams()
        {
            // Both constructors set a DataEditDetailViewModel as DataContext, so this cast works
            // whichever constructor was used.
            return ((this.DataContext) as DataEditDetailViewModel).GetParams();
        }

        private void IntBox_Error(object sender, ValidationErrorEventArgs e)
        {
            Console.WriteLine(e.Error.RuleInError.ToString());

            // Picks the failed rule by the text of its name. Above Maximum, the value is clamped,
            // so typing 300 with Maximum 255 leaves 255 and a tooltip showing the limit.
            if(e.Error.RuleInError.ToString().Contains("IsLessThanOrEqualToMaxRule"))
            {
                (sender as IntegerUpDown).Value = (sender as IntegerUpDown).Maximum;
                (sender as IntegerUpDown).Text = (sender as IntegerUpDown).Maximum.ToString();
                (sender as IntegerUpDown).ToolTip = string.Format("最大值为{0}", (sender as IntegerUpDown).Maximum);

            }
            else if (e.Error.RuleInError.ToString().Contains("IsGreaterThanOrEqualToMinRule"))
            {
                (sender as IntegerUpDown).Value = (sender as IntegerUpDown).Minimum;
                (sender as IntegerUpDown).Text = (sender as IntegerUpDown).Minimum.ToString();
                (sender as IntegerUpDown).ToolTip = string.Format("最小值为{0}", (sender as IntegerUpDown).Minimum);
            }
            else
            {
                (sender as IntegerUpDown).Text = ((sender as IntegerUpDown).Value).ToString();
            }
            return;
        }

        /// <summary>
        /// 按键盘命令没有响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marks the routed command as not executable and handled, so keyboard commands routed
            // here do nothing and stop bubbling.
            e.CanExecute = false;
            e.Handled = true;
        }

        private void cbxinterface_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }
    }
}
