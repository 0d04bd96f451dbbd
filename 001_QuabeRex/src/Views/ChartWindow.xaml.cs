/*
 * Window for the read-rate test; each instance gets its own new ChartViewModel.
 */
using QuabeRex.ViewModels;
using System.Windows;

namespace QuabeRex.Views
{
    /// <summary>
    /// ChartWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ChartWindow : Window
    {
        public ChartWindow()
        {
            InitializeComponent();
            DataContext = new ChartViewModel();
        }
    }
}
