/*
 * A dialog whose view model is a SelectCharViewModel created with false, and optionally with
 * maxnum. One button sets DialogResult to false and the other to true, which closes the dialog and
 * returns that value from ShowDialog.
 */
using System.Windows;
using System.Windows.Controls;
using QuabeRex.ViewModels;

namespace QuabeRex.Views
{
    /// <summary>
    /// SelectCharWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SelectCharWindow : Window
    {
        public SelectCharWindow()
        {
            InitializeComponent();
            this.DataContext = new SelectCharViewModel(false);
        }

        public SelectCharWindow(int maxnum)
        {
            InitializeComponent();
            this.DataContext = new SelectCharViewModel(false,maxnum);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
