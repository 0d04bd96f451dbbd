/*
 * Raises the PlayPauseAction event when the control's button is clicked, so a parent subscribes to
 * the event to react to presses.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// ucDeviceControl.xaml 的交互逻辑
    /// </summary>
    public partial class ucDeviceControl : UserControl
    {
        /// <summary>
        /// 扫描事件可以用这个事件进行处理
        /// </summary>
        public event Action PlayPauseAction;
        public ucDeviceControl()
        {
            InitializeComponent();
        }
        public void Button_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the null-conditional call does nothing.
            this.PlayPauseAction?.Invoke();
        }
    }
}
