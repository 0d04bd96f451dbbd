/*
 * Wraps an UpdateViewModel built from the scanner and the device IP, shows an error box when the
 * view model reports a failed file send, and guards closing while an upgrade runs. While
 * IsEnableUpdate is false, the prompt depends on the send type and, for TCP, on the current update
 * step. Cancel sets e.Cancel so the window stays open, and OK lets it close. Only the TCP
 * file-send step cancels the running work through the view model's token source.
 */
using QuabeRex.Resource;
using QuabeRex.Enums;
using QuabeRex.ViewModels;
using MiraLin;
using System.Windows;
using System.Windows.Controls;

namespace QuabeRex.Views
{
    /// <summary>
    /// UpdataView.xaml 的交互逻辑
    /// </summary>
    public partial class UpdataView : Window
    {
        public UpdataView(DornerixScanner scanner, string deviceIP)
        {
            InitializeComponent();
            UpdateViewModel viewModel = new UpdateViewModel(scanner, deviceIP);
            // Raised on the upgrade's pool thread; a failed transfer is shown as the view model shows its results there.
            viewModel.SendFileRes += ok =>
            {
                // Only failures are reported here; a successful send shows nothing from this
                // handler.
                if (!ok) MessageBox.Show(StaticResource.GetAppResourceByKey("msg47"), StaticResource.GetAppResourceByKey("title_Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
            };
            this.DataContext = viewModel;
        }

        private void IconButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //若不允许退出（升级进行中）
            if (!(this.DataContext as UpdateViewModel).IsEnableUpdate)
            {
                // Send types other than TCP and HttpPost have no case, so the window closes
                // without a prompt even while an upgrade runs.
                switch ((this.DataContext as UpdateViewModel).UpdateModel.SendType)
                {
                    case SendType.TCP:
                        // OK while the file is being sent cancels the running transfer through the
                        // view model's token source, and Cancel keeps the window open.
                        if ((this.DataContext as UpdateViewModel).UpdateStep == UpdateStep.SendFile)
                        {
                            if (MessageBox.Show(StaticResource.GetAppResourceByKey("msg14"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                            {
                                (this.DataContext as UpdateViewModel).cancellationTokenSource.Cancel();
                            }
                            else
                            {
                                e.Cancel = true;
                            }
                        }
                        // This is checked separately from the file-send step. OK here closes the
                        // window without touching the token source.
                        if ((this.DataContext as UpdateViewModel).UpdateStep == UpdateStep.WaitingRestart)
                        {
                            if (MessageBox.Show(StaticResource.GetAppResourceByKey("msg15"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                            {
                            }
                            else
                            {
                                e.Cancel = true;
                            }
                        }
                        // A TCP upgrade in any other step reaches this point without a prompt, and
                        // the window closes.
                        break;
                    case SendType.HttpPost:
                        // HTTP POST asks at every step, and OK closes the window without
                        // cancelling the token source.
                        if (MessageBox.Show(StaticResource.GetAppResourceByKey("msg13"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                        {
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                        break;
                }

            }

        }
    }
}
