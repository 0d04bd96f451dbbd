using QuabeRex.Models;
using QuabeRex.ViewModels;
using System.Collections.ObjectModel;
using System.Windows;

namespace QuabeRex.Views
{
    /// <summary>
    /// AddIPWindow.xaml 的交互逻辑
    /// 按IP手动添加设备：找到的设备加入传入的设备列表，并以 true 关闭对话框。
    /// </summary>
    public partial class AddIPWindow : Window
    {
        public AddIPWindow(ObservableCollection<DeviceInfoModel> deviceList)
        {
            InitializeComponent();
            DataContext = new AddIPViewMode(this, deviceList);
        }

        /// <summary>
        /// OK is enabled once all four octets hold a value, so it is re-checked on every change.
        /// </summary>
        private void Num_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            (DataContext as AddIPViewMode)?.CMDConfirmIP.NotifyCanExecuteChanged();
        }
    }
}
