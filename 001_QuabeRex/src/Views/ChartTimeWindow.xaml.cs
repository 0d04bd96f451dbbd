/*
 * Window for the read-time test; a new ChartViewModel made with the window is its binding source.
 */
using QuabeRex.ViewModels;
using System.Windows;

namespace QuabeRex.Views
{
    /// <summary>
    /// ChartTimeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ChartTimeWindow : Window
    {
        public ChartTimeWindow()
        {
            InitializeComponent();
            DataContext = new ChartViewModel();
        }
    }
}
