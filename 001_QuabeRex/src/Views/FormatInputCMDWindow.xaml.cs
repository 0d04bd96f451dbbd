/*
 * Shows input fields for one format command in a dialog bound to FormatInputCMDViewModel. The
 * constructor titles the window with the command code and function name, loads English or default
 * data by UI culture, and hooks focus handlers on the two content boxes. Those handlers record the
 * active box in focusControlNum and enable or disable the character-select button by command code.
 */
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.ViewModels;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace QuabeRex.Views
{
    /// <summary>
    /// FormatInputCMDWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FormatInputCMDWindow : Window
    {

        /// <summary>
        /// Holds 1 or 2 for the content box that last got focus; it starts at 1 before either box
        /// is focused.
        /// </summary>
        public int focusControlNum = 1;
        public FormatInputCMDWindow(FormatCMDModel cmd)
        {
            InitializeComponent();
            this.Title = string.Format("[{0}]",cmd.cmd) + cmd.funcName;
            this.tbx.Text = string.Format("【{0}】", cmd.cmd) + cmd.remark;
            DataContext = new FormatInputCMDViewModel(this,cmd);
            txtContent1.GotFocus += txtContent1_GotFocus;
            txtContent2.GotFocus += txtContent2_GotFocus;


            // Only an exact en-US UI culture gets initDataEn; zh-CN and every other culture, en-GB
            // included, fall to initData.
            switch (CultureInfo.CurrentUICulture.Name)
            {
                case "en-US":
                    (this.DataContext as FormatInputCMDViewModel).initDataEn();
                    break;
                case "zh-CN":
                default:
                    (this.DataContext as FormatInputCMDViewModel).initData();
                    break;
            }
        }

        /// <summary>
        /// Cancel closes the dialog with a false result.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// 动态设置按钮是否可选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtContent1_GotFocus(object sender, RoutedEventArgs e)
        {
            //判断命令
            FormatInputCMDViewModel model = this.DataContext as FormatInputCMDViewModel;
            focusControlNum = 1;
            // Codes in neither list, here or in the second box's handler, leave the button as the
            // previous focus set it. For example, F3 enables it on both boxes, while F4 enables it
            // on the first box and disables it on the second.
            if (model.Formatcmd.cmd.Equals("F1") 
                || model.Formatcmd.cmd.Equals("F3") 
                || model.Formatcmd.cmd.Equals("F4")
                || model.Formatcmd.cmd.Equals("B0")
                || model.Formatcmd.cmd.Equals("B1")
                || model.Formatcmd.cmd.Equals("B2")
                ||model.Formatcmd.cmd.Equals("E6")
                || model.Formatcmd.cmd.Equals("E7")
                || model.Formatcmd.cmd.Equals("FB")
                || model.Formatcmd.cmd.Equals("E4"))
            {
                btnSelectChars.IsEnabled = true;
            }
            else if (model.Formatcmd.cmd.Equals("F2")
                || model.Formatcmd.cmd.Equals("E9")
                || model.Formatcmd.cmd.Equals("F5")
                || model.Formatcmd.cmd.Equals("F6"))
            {
                btnSelectChars.IsEnabled = false;
            }
        }

        /// <summary>
        /// 动态设置按钮是否可选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtContent2_GotFocus(object sender, RoutedEventArgs e)
        {
            //判断命令
            FormatInputCMDViewModel model = this.DataContext as FormatInputCMDViewModel;
            focusControlNum = 2;
            if (model.Formatcmd.cmd.Equals("F2")
                || model.Formatcmd.cmd.Equals("F3")
                || model.Formatcmd.cmd.Equals("E9"))
            {
                btnSelectChars.IsEnabled = true;
            }
            else if (model.Formatcmd.cmd.Equals("F4"))
            {
                btnSelectChars.IsEnabled = false;
            }
        }
    }
}
