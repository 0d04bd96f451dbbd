/*
 * Dialog bound to a ConfigSettingViewModel built from the title, button caption and config key.
 * Its two buttons only close it, giving false or true as the ShowDialog result.
 */
using QuabeRex.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace QuabeRex.Views
{
    /// <summary>
    /// ConfigSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ConfigSettingWindow : Window
    {

        public ConfigSettingWindow(string title,string titleBtn,string configKey)
        {
            InitializeComponent();
            DataContext = new ConfigSettingViewModel(title,titleBtn,configKey);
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
