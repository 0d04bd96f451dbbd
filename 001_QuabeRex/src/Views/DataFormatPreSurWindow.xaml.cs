/*
 * Code-behind for a dialog that edits DataFormatter_PRE_SUF_PARAM entries through a
 * DataFormatterPreSurViewModel built from the given array. One button closes the dialog with
 * DialogResult true and the other with false. GetParams returns the view model's current
 * parameters.
 */
using Dornerix.MiraLin.Model;
using QuabeRex.ViewModels;
using System.Windows;

namespace QuabeRex.Views
{
    /// <summary>
    /// DataFormatPreSurWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DataFormatPreSurWindow : Window
    {
        public DataFormatPreSurWindow()
        {
            InitializeComponent();
            this.DataContext = new DataFormatterPreSurViewModel();
        }

        public DataFormatPreSurWindow(DataFormatter_PRE_SUF_PARAM[] dataFormatter_preSufParams)
        {
            InitializeComponent();
            this.DataContext = new DataFormatterPreSurViewModel(dataFormatter_preSufParams);
        }


        public DataFormatter_PRE_SUF_PARAM[] GetParams()
        {
            return (this.DataContext as DataFormatterPreSurViewModel).GetParams();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A true result is the signal for the caller to read GetParams, while Button_Click_1
            // returns false.
            this.DialogResult = true;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
