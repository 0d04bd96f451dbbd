/*
 * Runs a device upgrade tool. Search sends a request through a UDP client and lists the devices
 * that reply. Start builds a NewUpGrade or OldUpGrade for the selected device and runs its
 * connect, upgrade and disconnect steps on a worker thread. Events from that thread reach the UI
 * through the Dispatcher. The upGrade field links Start and Stop, and SetRunning locks Search and
 * Start while an upgrade runs.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using UpdataDevice.Communication;
using UpdataDevice.Model;
using UpdataDevice.UpdataGrade;

namespace UpdataDevice
{
    /// <summary>
    /// 升级工具窗口：搜索设备，选择升级文件和升级类型，对选中的设备执行 NewUpGrade / OldUpGrade
    /// 并显示其报告的状态和进度。
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 搜索等待应答的时间（毫秒）
        /// </summary>
        private const int SearchTime = 2000;

        /// <summary>
        /// Changed only on the UI thread, because search replies are added through the Dispatcher.
        /// </summary>
        private readonly ObservableCollection<DeviceInfo> devices = new ObservableCollection<DeviceInfo>();

        /// <summary>
        /// 正在执行的升级；没有升级时为 null
        /// </summary>
        private BaseUpGrade upGrade;

        public MainWindow()
        {
            InitializeComponent();
            lvDevices.ItemsSource = devices;
        }

        /// <summary>
        /// Sends the search request of the chosen protocol and lists each device that answers; the
        /// wait runs off the UI thread.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Assumes the protocol box holds CommucationType items and has a selection.
            CommucationType type = (CommucationType)cbxProtocol.SelectedItem;
            btnSearch.IsEnabled = false;
            devices.Clear();
            Task.Run(() =>
            {
                try
                {
                    using (UDP_Client client = new UDP_Client(null, type))
                    {
                        client.CbFindDevice += (info, localIp, deviceIp) => Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // A device that answers more than once is listed once, matched by IP.
                            if (devices.Any(d => d.IP == deviceIp)) return;
                            // The name bytes are read as ASCII and trailing NUL padding is
                            // trimmed; a null name gives an empty string.
                            devices.Add(new DeviceInfo(deviceIp, type) { Name = Encoding.ASCII.GetString(info.DeviceName ?? new byte[0]).TrimEnd('\0') });
                        }));
                        // New protocol: |SRDVICE|; old protocol: a request with the search command word.
                        byte[] request = type == CommucationType.New
                            ? (byte[])new CommandWordTool("SRDVICE")
                            : CommTool.Package(new byte[] { 0x23, 0x13 }, TransType.Request, null);
                        client.SendData(request, SearchTime);
                        // Sleeping for the same SearchTime keeps the client alive, so replies can
                        // still arrive before the using block disposes it.
                        Thread.Sleep(SearchTime);
                    }
                }
                finally
                {
                    // Runs even when sending throws, so the Search button is always enabled again.
                    Dispatcher.BeginInvoke(new Action(() => btnSearch.IsEnabled = true));
                }
            });
        }

        private void btnFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            if (dlg.ShowDialog(this) == true)
            {
                tbxFile.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Updates the selected device: connect, run the upgrade, disconnect, on a worker thread.
        /// </summary>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            DeviceInfo dev = lvDevices.SelectedItem as DeviceInfo;
            string file = tbxFile.Text;
            // Nothing happens without a selected device or an existing file.
            if (dev == null || !File.Exists(file)) return;

            // A new-protocol device gets NewUpGrade with the chosen upgrade type; any other device
            // gets OldUpGrade.
            BaseUpGrade up = dev.CommucationType == CommucationType.New
                ? new NewUpGrade(dev, (UpGradeType)cbxUpGradeType.SelectedItem)
                : (BaseUpGrade)new OldUpGrade(dev);
            up._filePath = file;
            // The start step counts 10000000, then every byte of the file.
            progress.Maximum = 10000000 + new FileInfo(file).Length;
            progress.Value = 0;
            // The upgrade runs on a worker thread, so each event's UI update is posted through the
            // Dispatcher.
            up.PosChanged += (d, pos) => Dispatcher.BeginInvoke(new Action(() => progress.Value = pos));
            up.StatusChanged += (d, status) => Dispatcher.BeginInvoke(new Action(() =>
            {
                tbkStatus.Text = d.IP + " " + status;
                // The list is refreshed by hand because DeviceInfo raises no change notification
                // for Status.
                lvDevices.Items.Refresh();
            }));

            upGrade = up;
            SetRunning(true);
            Task.Run(() =>
            {
                try
                {
                    // The steps run in this order. An exception ends the sequence, and its message
                    // goes to the status text.
                    up.IniConnect();
                    up.Connect();
                    up.UpGradeWorker();
                    up.DisConnect();
                }
                catch (Exception ex)
                {
                    Dispatcher.BeginInvoke(new Action(() => tbkStatus.Text = ex.Message));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Cleared on the UI thread after the task ends, so Stop does nothing once
                        // the upgrade is over.
                        upGrade = null;
                        SetRunning(false);
                    }));
                }
            });
        }

        /// <summary>
        /// Stops the running upgrade: the transfer loop ends and the device is told to abort.
        /// </summary>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            BaseUpGrade up = upGrade;
            if (up == null) return;
            // Disabled at once so it is pressed only once; SetRunning(true) enables it again on
            // the next start.
            btnStop.IsEnabled = false;
            up.stopSendFile = true;
            Task.Run(() => up.AbortUpGrade());
        }

        private void SetRunning(bool running)
        {
            // Search and Start are locked while an upgrade runs, and Stop is enabled only then.
            btnStart.IsEnabled = !running;
            btnSearch.IsEnabled = !running;
            btnStop.IsEnabled = running;
        }
    }
}
