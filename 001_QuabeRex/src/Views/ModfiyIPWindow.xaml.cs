using QuabeRex.ViewModels;
using System.Windows;

namespace QuabeRex.Views
{
    /// <summary>
    /// Interaction logic for ModfiyIPWindow.xaml
    /// </summary>
    public partial class ModfiyIPWindow : Window
    {
        public ModfiyIPWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model receives this window along with both addresses.
        /// </summary>
        public ModfiyIPWindow(string netIP,string oldIP) : this()
        {
            this.DataContext = new ModfiyIPViewModel(this, netIP, oldIP);
        }

        private void cancelClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal dialog, and ShowDialog returns false.
            this.DialogResult = false;
        }

        private void confirmClick(object sender, RoutedEventArgs e)
        {
            return;
        }

    }
}
