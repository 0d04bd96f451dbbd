/*
 * Window code-behind that builds a ModfiyIPViewModel from the local and device address strings and
 * makes it the binding source for the XAML.
 */
using QuabeRex.ViewModels;
using System.Windows;

namespace QuabeRex.Views
{
    /// <summary>
    /// ModfiyIPWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ModfiyIPWindow : Window
    {
        private ModfiyIPViewModel viewmodel;
        public ModfiyIPWindow(string ip,string oldIp)
        {
            InitializeComponent();
            viewmodel = new ModfiyIPViewModel(this,ip,oldIp);
            this.DataContext = viewmodel;
        }
    }
}
