/*
 * Code-behind for a modal IP dialog; its cancel handler closes it through DialogResult false.
 */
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

        private void cancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void confirmClick(object sender, RoutedEventArgs e)
        {
            return;
        }

    }
}
