/*
 * Lets the user pick one format command in a dialog bound to FormatSelectCMDViewModel. Confirm
 * closes with true only once a command is selected, and the caller reads the choice through
 * SelectFormatCMD.
 */
using QuabeRex.Resource;
using QuabeRex.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace QuabeRex.Views
{
    /// <summary>
    /// FormatSelectCMDWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FormatSelectCMDWindow : Window
    {
        public FormatSelectCMDWindow()
        {
            InitializeComponent();
            DataContext = new FormatSelectCMDViewModel(this);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // With nothing selected, the msg21 resource message is shown and the dialog stays
            // open.
            if ((this.DataContext as FormatSelectCMDViewModel).SelectFormatCMD == null)
            {
                MessageBox.Show(StaticResource.GetAppResourceByKey("msg21"));
            }
            else
                this.DialogResult = true;
        }

        /// <summary>
        /// Reads the view model's current selection; it is meant for the caller after ShowDialog
        /// returns.
        /// </summary>
        public Models.FormatCMDModel SelectFormatCMD()
        {
            return (this.DataContext as FormatSelectCMDViewModel).SelectFormatCMD;
        }
    }
}
