using QuabeRex.Models;
using System.Windows;

namespace QuabeRex.Views
{
    /// <summary>
    /// AutoTuningWindow.xaml 的交互逻辑
    /// 自动调参设置：编辑传入的参数；图像预处理由调用方通过 imageuc 读写。
    /// </summary>
    public partial class AutoTuningWindow : Window
    {
        public AutoTuningWindow(AutoAdaptParams param, byte light)
        {
            InitializeComponent();
            // The light the tuning starts from is the one the device shows now.
            param.SetParams(light);
            DataContext = param;
        }

        /// <summary>
        /// 图像预处理是否可编辑
        /// </summary>
        public void EnableImagePro(bool enable)
        {
            imageuc.IsEnabled = enable;
        }
    }
}
