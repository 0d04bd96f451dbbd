/*
 * Implements the tool, communication and configuration actions of the main view model for a
 * connected scanner. These include reboot, factory restore, network-group setup, refreshing the
 * list of group devices, the multi-barcode rule dialog, region-of-interest sending and network
 * adapter discovery. Each menu command is created lazily and is re-evaluated whenever WPF raises
 * CommandManager.RequerySuggested. Slow device work runs through a SubBaseWindow delegate, and any
 * UI-bound collection or control is touched through view.Dispatcher. Configuration writes gather
 * the panel values with GetUIConfig and compare them with OldDeviceConfig. Only changed keys are
 * sent, and OldDeviceConfig is replaced once the device accepts them, so the next write diffs
 * against what the device now holds.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Dornerix.Common;
using Dornerix.MiraLin.Model;
using QuabeRex.Helper;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.UserControls.LoadingWindow;
using QuabeRex.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuabeRex.ViewModels
{
    internal partial class MainViewModel : ObservableObject
    {
        private void PerformMultiBarCodeRuleSetting()
        {
            // Without a scanner or a selected device there is nothing to configure, so the dialog
            // is not opened.
            if (scanner == null || currentItem == null) return;
            //打开规则设置窗口
            window = new MultiBarCodeRuleWindow(MultiBarCodeRule, currentItem);
            window.Owner = view;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            // The dialog's image control can ask for a fresh picture, and Bkimage_CallOneImage
            // answers by triggering one capture on the scanner.
            window.bkimage.CallOneImage += Bkimage_CallOneImage;
            (window.DataContext as MultiBarCodeRuleViewModel).SetMode(CombineNetWorkModel.IsMultiCameraMode);
            var v = window.ShowDialog();
            if (v == true)
            {
                // The edited rules are copied into the multiBarCodeRule field only when the user
                // confirms with OK; Cancel leaves the field unchanged.
                window.GetParams(ref multiBarCodeRule);
            }
        }

        private void Bkimage_CallOneImage()
        {
            // Sends the capture command with a 5000 ms timeout; the returned status is ignored.
            scanner.SendCMD("BSSHOOT", 5000);
        }

        #region 工具菜单命令
        /// <summary>
        /// 命令，重启设备
        /// </summary>
        public RelayCommand CMDReboot
        {
            get
            {
                if (cMDReboot == null)
                {
                    // The command is enabled only with a connected scanner and a device that has
                    // an IP, and only while no preview, autofocus, auto-tuning, stop of
                    // auto-tuning or test is running.
                    cMDReboot = new RelayCommand(PerformCMDReboot, () => scanner != null && IsConnected && currentItem != null && currentItem.Device.Ip != null && !scanner.IsOnPreview && !scanner.IsOnAutoFocus && !scanner.IsOnAutoTuning && !scanner.IsOnStopAutoTuning && !scanner.IsOnTest);
                    // CommunityToolkit's RelayCommand does not listen to WPF's CommandManager by
                    // itself, so this handler forwards each requery to NotifyCanExecuteChanged.
                    // Without it the button state would not refresh when the scanner flags change.
                    CommandManager.RequerySuggested += (sd, args) =>
                    {
                        cMDReboot.NotifyCanExecuteChanged();
                    };
                }
                return cMDReboot;
            }
        }

        private void PerformCMDReboot()
        {
            try
            {
                // The user must confirm before anything is sent; Cancel leaves the device
                // untouched.
                if (MessageBox.Show(StaticResource.GetAppResourceByKey("msg5"), StaticResource.GetAppResourceByKey("title_Restart"), MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    SubBaseWindow loadingWindow = new SubBaseWindow("Restarting...,please waiting...");
                    SubBaseWindow.DelegateNonParmAndNonReturn delegateNonParmAndNonReturn = Reboot;
                    // Reboot itself runs through the loading window. Only exceptions raised while
                    // asking for confirmation or while handing over the delegate reach the catch
                    // below.
                    loadingWindow.NonParmAndNonReturnMethod(delegateNonParmAndNonReturn);
                }
            }
            catch (Exception ex)
            {
                //写日志
                SingleTemplate<NLogHelper>.Instance.Error("重启设备操作时:" + ex.Message);
            }
        }

        private void Reboot()
        {
            // Resets the retry counter so each reboot gets the full maxReStartNum reconnect
            // attempts.
            curRestartNum = 0;
            scanner.Commucation.ClearBuff();
            SingleTemplate<NLogHelper>.Instance.Info("重启设备");
            // The reboot command is sent with a 0 timeout. After 50 ms the link is disposed and
            // IsPowerOn is cleared, so the wait below can only end by the flag being set again or
            // by the timeout.
            scanner.SendCMD("STRBOOT", 0);
            Thread.Sleep(50);
            scanner.Commucation.Dispose();
            scanner.IsPowerOn = false;
            scanner.IniPowerUDP();
            // Polls IsPowerOn every 100 ms. Wait returns after StaticResource.ReStartReconnectTime
            // even if the flag never turns true, and reconnection is tried either way.
            Task.Factory.StartNew(() =>
            {
                while (!scanner.IsPowerOn)
                    Thread.Sleep(100);
                SingleTemplate<NLogHelper>.Instance.Info(string.Format("重启设备{0}", scanner.IsPowerOn));
            }).Wait(StaticResource.ReStartReconnectTime);
            SingleTemplate<NLogHelper>.Instance.Info("重启设备，重新连接");

            // Connect is called on the UI thread. From a worker thread the loop is marshalled with
            // Dispatcher.Invoke; on the UI thread it runs directly.
            if (view.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                view.Dispatcher.Invoke(() =>
                {
                    Connect(null);
                    // Retries until both the scanner link and the list item report a connection,
                    // pausing 1 s between tries. For example, with maxReStartNum = 3 there are at
                    // most 4 Connect calls: the first plus 3 retries.
                    while ((!scanner.IsConnect || !currentItem.IsConnected) && curRestartNum < maxReStartNum)
                    {
                        curRestartNum++;
                        Connect(null);
                        System.Threading.Thread.Sleep(1000);
                    }
                    Console.WriteLine(curRestartNum);

                });
            }
            else
            {
                Connect(null);
                while ((!scanner.IsConnect || !currentItem.IsConnected) && curRestartNum < maxReStartNum)
                {
                    curRestartNum++;
                    Connect(null);
                    System.Threading.Thread.Sleep(1000);
                }
                Console.WriteLine(curRestartNum);
            }
            // Stops the power-on UDP listening started by IniPowerUDP above.
            scanner.DeiniPowerUDP();
        }

        /// <summary>
        /// Follows the same power-on wait as Reboot but sends no reboot command and calls Connect
        /// once with no retries. It does nothing when there is no scanner.
        /// </summary>
        private void ReconncetWaitCommand()
        {
            if (scanner != null)
            {
                scanner.Commucation.Dispose();
                scanner.IsPowerOn = false;
                scanner.IniPowerUDP();
                Task.Factory.StartNew(() =>
                {
                    while (!scanner.IsPowerOn)
                        Thread.Sleep(100);
                    SingleTemplate<NLogHelper>.Instance.Info(string.Format("重启设备{0}", scanner.IsPowerOn));
                }).Wait(StaticResource.ReStartReconnectTime);
                SingleTemplate<NLogHelper>.Instance.Info("重启设备，重新连接");
                if (view.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
                {
                    view.Dispatcher.Invoke(() =>
                    {
                        Connect(null);
                    });
                }
                else
                {
                    Connect(null);
                }
                scanner.DeiniPowerUDP();
            }
        }
        #endregion
        #region 工具菜单命令
        /// <summary>
        /// 命令，恢复出厂设置
        /// </summary>
        public RelayCommand CMDRestore
        {
            get
            {
                if (cMDRestore == null)
                {
                    // Enabled under the same conditions as CMDReboot: connected, device IP known,
                    // and no preview, focus, tuning or test in progress.
                    cMDRestore = new RelayCommand(PerformCMDRestore, () => scanner != null && IsConnected && currentItem != null && currentItem.Device.Ip != null && !scanner.IsOnPreview && !scanner.IsOnAutoFocus && !scanner.IsOnAutoTuning && !scanner.IsOnStopAutoTuning && !scanner.IsOnTest);
                    CommandManager.RequerySuggested += (sd, args) =>
                    {
                        cMDRestore.NotifyCanExecuteChanged();
                    };
                }
                return cMDRestore;
            }
        }

        private void PerformCMDRestore()
        {
            try
            {
                if (MessageBox.Show(StaticResource.GetAppResourceByKey("msg4"), StaticResource.GetAppResourceByKey("title_Default"), MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    SubBaseWindow loadingWindow = new SubBaseWindow("Wait...");
                    SubBaseWindow.DelegateNonParmAndNonReturn delegateNonParmAndNonReturn = Restore;
                    // Restore runs through the loading window after the user confirms.
                    loadingWindow.NonParmAndNonReturnMethod(delegateNonParmAndNonReturn);
                }
            }
            catch (Exception ex)
            {
                //写日志
                SingleTemplate<NLogHelper>.Instance.Error("恢复默认配置时:" + ex.Message);
            }
        }

        private void Restore()
        {
            scanner.Commucation.ClearBuff();
            SingleTemplate<NLogHelper>.Instance.Info("恢复出厂设置");
            // The heartbeat is switched off during the reset and switched back on afterwards, on
            // success or failure.
            scanner.SetHeart(false);
            Thread.Sleep(50);
            // When the reset succeeds, the panels are reloaded with SetUIConfig(false) on the UI
            // thread so they match the device's restored configuration. When it fails, a message
            // is shown and the panels keep their values.
            if (scanner.Reset())
            {
                if (view.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
                {
                    view.Dispatcher.Invoke(() =>
                    {
                        SetUIConfig(false);
                    });
                }
                else
                {
                    SetUIConfig(false);
                }
            }
            else
            {
                MessageBox.Show(StaticResource.GetAppResourceByKey("msg22"));
            }
            scanner.SetHeart(true);
            // The 2 s pause keeps the loading window open while the device settles after the
            // heartbeat restarts.
            Thread.Sleep(2000);
        }
        #endregion
        #region 通讯菜单命令
        /// <summary>
        /// 命令，组网设置
        /// </summary>
        public RelayCommand CMDComNetSetting
        {
            get
            {
                if (cMDComNetSetting == null)
                {
                    // Shares the enabling rule of the reboot and restore commands.
                    cMDComNetSetting = new RelayCommand(PerformCMDComNetSetting, () => scanner != null && IsConnected && currentItem != null && currentItem.Device.Ip != null && !scanner.IsOnPreview && !scanner.IsOnAutoFocus && !scanner.IsOnAutoTuning && !scanner.IsOnStopAutoTuning && !scanner.IsOnTest);
                    CommandManager.RequerySuggested += (sd, args) =>
                    {
                        cMDComNetSetting.NotifyCanExecuteChanged();
                    };
                }
                return cMDComNetSetting;
            }
        }

        private void PerformCMDComNetSetting()
        {
            ///打开通讯设置窗口
            var window = new CombineNetWorkWindow(currentItem, CombineNetWorkModel, CombineNetList);
            var v = window.ShowDialog();
            if (v == true)
            {
                // On OK the dialog result is applied to CombineNetWorkModel, written to the device
                // as a config diff, and then the group device list is reloaded. Cancel changes
                // nothing.
                CombineNetWorkModel.SetParams((window.DataContext as CombineNetWorkViewModel).Result);
                WriteConfig();
                CMDRefreshCombNetDevs.Execute(null);
            }
        }
        #endregion


        #region 通讯菜单命令
        /// <summary>
        /// 命令，刷新组网设备
        /// </summary>
        public RelayCommand CMDRefreshCombNetDevs
        {
            get
            {
                if (cMDRefreshCombNetDevs == null)
                {
                    // Unlike the other device commands, this one needs only a scanner and a device
                    // IP, not an active connection or an idle scanner.
                    cMDRefreshCombNetDevs = new RelayCommand(PerformCMDRefreshCombNetDevs, () => scanner != null && currentItem != null && currentItem.Device.Ip != null);
                    CommandManager.RequerySuggested += (sd, args) =>
                    {
                        cMDRefreshCombNetDevs.NotifyCanExecuteChanged();
                    };
                }
                return cMDRefreshCombNetDevs;
            }
        }

        private void PerformCMDRefreshCombNetDevs()
        {
            // The list is emptied here, before the background refresh, so entries from the
            // previous query never mix with the new ones.
            CombineNetList.Clear();
            SubBaseWindow loadingWindow = new SubBaseWindow("Waiting...");
            SubBaseWindow.DelegateNonParmAndNonReturn delegateNonParmAndNonReturn = RefreshCombNetDevs;
            loadingWindow.NonParmAndNonReturnMethod(delegateNonParmAndNonReturn);

        }

        private void RefreshCombNetDevs()
        {
            // Uses the device's local IP when the scanner is connected, otherwise the IPv4 address
            // of the selected network adapter.
            var ip = scanner != null && scanner.IsConnect ? currentItem.Device.Loaclip : (selectCommunicationInterface as NetworkAdapterInfo).IPV4;
            scanner.UpdataOnlineState(200, ip);

            // The online-state query runs first, so OnLineDevIPs is filled before the entries are
            // matched against it. The 100 ms pause gives both replies time to arrive.
            scanner.UpdataCombnetDevs(200, ip);
            Thread.Sleep(100);
            foreach (var item in MiraLin.DornerixScanner.CombineNetList)
            {
                // Entries whose action, station ID and device type are all 0 are skipped as empty
                // slots.
                if (item.action == 0 && item.stationId == 0 && item.deviceType == 0) continue;
                // A device counts as online (在线) only if its IP appears in OnLineDevIPs, otherwise
                // as offline (离线).
                OnlineStatus onlineStatus = MiraLin.DornerixScanner.OnLineDevIPs.Contains(item.ipAddr) ? OnlineStatus.在线 : OnlineStatus.离线;
                CombineNetWorkMode combMode = (CombineNetWorkMode)item.action;
                // Station ID 0 maps to station type 0, and any other ID maps to type 1. For
                // example, IDs 3 and 7 both become type 1.
                CombineNetStationType sttype = (CombineNetStationType)(item.stationId == 0 ? 0 : 1);
                DeviceType devtype = (DeviceType)item.deviceType;
                // CombineNetList is bound to the UI, so each add is marshalled onto the dispatcher
                // thread.
                view.Dispatcher.Invoke(new Action(() =>
                {
                    CombineNetList.Add(new CombineNetWorkDevViewModel
                    {
                        GroupName = item.groupName,
                        StationID = item.stationId,
                        IP = item.ipAddr,
                        CombMode = combMode,
                        StationType = sttype,
                        DevType = devtype,
                        ReadNum = item.readNum,
                        OnlineStatus = onlineStatus
                    });
                }));
            }
        }
        #endregion


        #region 工具菜单命令
        /// <summary>
        /// 命令，打开升级工具
        /// </summary>
        public RelayCommand CMDOpenUpdataTool
        {
            get
            {
                if (cMDOpenUpdataTool == null)
                {
                    // The update tool is offered only when no scanner exists or it is
                    // disconnected.
                    cMDOpenUpdataTool = new RelayCommand(PerformCMDOpenUpdataTool, () => scanner == null || !scanner.IsConnect);
                    CommandManager.RequerySuggested += (sd, args) =>
                    {
                        cMDOpenUpdataTool.NotifyCanExecuteChanged();
                    };
                }
                return cMDOpenUpdataTool;
            }
        }

        private void PerformCMDOpenUpdataTool()
        {
            UpdataDevice.MainWindow mainWindow = new UpdataDevice.MainWindow();
            // Opens the update tool as a modal window, so the main window waits until it closes.
            mainWindow.ShowDialog();
        }
        #endregion

        /// <summary>
        /// Unlocks image editing, resets the scanner's tuning state, and puts the auto-tune button
        /// back to its default resource text and CMDAutoTune command.
        /// </summary>
        private void ResetAutoTune()
        {
            IsCanEditImage = true;
            scanner.resetTuneState();
            view.btnAutoTune.SetResourceReference(ContentControl.ContentProperty, "btnAutoTuneContent");
            view.btnAutoTune.SetValue(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, CMDAutoTune);
        }


        /// <summary>
        /// 发送ROI参数
        /// </summary>
        public void SendROI(bool realtime = false)
        {
            try
            {
                // Nothing is sent without a current ROI or an active connection.
                if (curRoi == null || !scanner.IsConnect) return;
                Task.Run(() =>
                {
                    // Takes one snapshot of curRoi so the comparison, the command text and the
                    // stored lastRoi all refer to the same object.
                    var roi = curRoi;
                    // An ROI equal to the last accepted one is skipped unless realtime forces the
                    // send.
                    if (roi.Equals(lastRoi) && !realtime) return;
                    string s = roi.ConvertToCommandWordString();
                    int v = scanner.SendCMD("CFSAXXX|" + s, 500);
                    if (v == 0)
                    {
                        // lastRoi advances only when the device answers 0, so a rejected ROI is
                        // retried on the next call.
                        lastRoi = roi;
                        Console.WriteLine("Done" + s);
                    }
                });
            }
            catch (Exception er)
            {
                SingleTemplate<NLogHelper>.Instance.Error(er);
            }
        }

        /// <summary>
        /// Reads the default value of WPF's design-mode property, which is true only inside a
        /// designer.
        /// </summary>
        private bool IsInDesignMode => (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;

        /// <summary>
        /// Merges the adapters found now into NetworkAdapters by matching IPV4. For example, a list
        /// {A, B} and a scan {B, C} adds C and removes A. B keeps its existing object, so bindings
        /// and the current selection survive.
        /// </summary>
        private void FindNetworkAdapters(object obj)
        {
            var lst = NetworkAdapterHelper.GetAvailableNetworkAdapter();
            List<NetworkAdapterInfo> addList = new List<NetworkAdapterInfo>();
            List<NetworkAdapterInfo> removeList = new List<NetworkAdapterInfo>();
            for (var i = 0; i < lst.Count; i++)
            {
                if (NetworkAdapters == null) addList.Add(lst[i]);
                else
                {
                    var index = NetworkAdapters.ToList().FindIndex(x => x.IPV4 == lst[i].IPV4);
                    if (index < 0) addList.Add(lst[i]);

                }
            }
            if (NetworkAdapters != null)
            {
                for (var i = 0; i < NetworkAdapters.Count; i++)
                {
                    var index = lst.FindIndex(x => x.IPV4 == NetworkAdapters[i].IPV4);
                    if (index < 0) removeList.Add(NetworkAdapters[i]);
                }
            }
            // The collection is created on first use, so the first scan adds every adapter found.
            if (NetworkAdapters == null) NetworkAdapters = new ObservableCollection<NetworkAdapterInfo>();
            addList.ForEach(x => NetworkAdapters.Add(x));
            removeList.ForEach(x => NetworkAdapters.Remove(x));
            // When called from a tree node that has children, the node is expanded and, if the
            // command allows it, a device search on that interface follows.
            if (obj is TreeViewItem)
            {
                if ((obj as TreeViewItem).Items.Count > 0)
                {
                    (obj as TreeViewItem).IsExpanded = true;
                    if (CMDRefreshCommunicationInterfaceDevices.CanExecute(null)) CMDRefreshCommunicationInterfaceDevices.Execute(null);
                }
            }
        }

        public void SetLightStatus(byte st)
        {
            if (!scanner.IsConnect) return;

            // The light state is recorded in OldDeviceConfig only when the device answers 0. The
            // next diff then treats this value as already applied and does not resend it.
            if (scanner.ChangeLighatState(st) == 0)
            {
                OldDeviceConfig.defaultLib.IMAGE_PARAM_lightCtl = st;
            }
        }

        private void WriteConfig(bool showMesBox = false)
        {
            // Builds the config from the current panel values and writes it without re-reading the
            // device afterwards.
            DeviceConfig newDeviceConfig = GetUIConfig();
            WriteConfig(newDeviceConfig, showMesBox, false);

        }

        private void WriteConfig(DeviceConfig newDeviceConfig, bool showMesBox = false, bool reRead = false)
        {
            // Compare against OldDeviceConfig is followed by reads of three change sets: plain
            // keys, keys that need a restart, and network keys.
            newDeviceConfig.Compare(OldDeviceConfig);
            StringBuilder st = new StringBuilder();
            StringBuilder net = new StringBuilder();
            StringBuilder restart = new StringBuilder();
            string cmw = "";
            string netCmw = "";
            string restartCmw = "";

            if (newDeviceConfig.changedkeyValuePairs.Count > 0)
            {
                // Each set becomes one command of the form prefix|key|value|key|value. Only the
                // first element of each value array is used, and the trailing separator is then
                // removed. For example, one pair k=v gives "CFSAXXX|k|v".
                st.Append("CFSAXXX|");
                IEnumerator<KeyValuePair<string, string[]>> iEnumerator = newDeviceConfig.changedkeyValuePairs.GetEnumerator();

                while (iEnumerator.MoveNext())
                {
                    KeyValuePair<string, string[]> kvp = iEnumerator.Current;
                    st.Append(kvp.Key);
                    st.Append("|");
                    st.Append(kvp.Value[0]);
                    st.Append("|");
                }
                st.Remove(st.Length - 1, 1);
                cmw = st.ToString();
            }

            if (newDeviceConfig.changedkeyValuePairsNeedRestart.Count > 0)
            {
                restart.Append("CFSAXXX|");
                IEnumerator<KeyValuePair<string, string[]>> iEnumerator = newDeviceConfig.changedkeyValuePairsNeedRestart.GetEnumerator();

                while (iEnumerator.MoveNext())
                {
                    KeyValuePair<string, string[]> kvp = iEnumerator.Current;
                    restart.Append(kvp.Key);
                    restart.Append("|");
                    restart.Append(kvp.Value[0]);
                    restart.Append("|");
                }
                restart.Remove(restart.Length - 1, 1);
                restartCmw = restart.ToString();
            }

            if (newDeviceConfig.changedkeyValuePairsNet.Count > 0)
            {
                net.Append("CFSAXXX|");
                IEnumerator<KeyValuePair<string, string[]>> iEnumeratorNet = newDeviceConfig.changedkeyValuePairsNet.GetEnumerator();

                while (iEnumeratorNet.MoveNext())
                {
                    KeyValuePair<string, string[]> kvpNet = iEnumeratorNet.Current;
                    net.Append(kvpNet.Key);
                    net.Append("|");
                    net.Append(kvpNet.Value[0]);
                    net.Append("|");
                }
                net.Remove(net.Length - 1, 1);
                netCmw = net.ToString();
            }

            // With no changes at all, nothing is sent; the "nothing changed" notice appears only
            // when showMesBox is true.
            if (string.IsNullOrEmpty(cmw) && string.IsNullOrEmpty(netCmw) && string.IsNullOrEmpty(restartCmw))
            {
                if (showMesBox) MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg12"), StaticResource.GetAppResourceByKey("title_Notice"), MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (cmw.Length <= 3 && netCmw.Length <= 3 && restartCmw.Length <= 3) return;
            int ret;
            List<string> cmds = new List<string>();
            // Commands are sent in this order: plain changes, then restart changes, then network
            // changes.
            if (!string.IsNullOrEmpty(cmw)) cmds.Add(cmw);
            if (!string.IsNullOrEmpty(restartCmw)) cmds.Add(restartCmw);
            if (!string.IsNullOrEmpty(netCmw))
            {
                cmds.Add(netCmw);
                var arr = netCmw.Split('|');
                uint ip = uint.Parse(arr[3]);
                var array = BitConverter.GetBytes(ip);
                changedip = string.Format("{0}.{1}.{2}.{3}", new object[] { array[0], array[1], array[2], array[3] });
            }
            ret = scanner.LoopSend(cmds);
            if (ret == 0)
            {
                if (showMesBox) MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg10"), StaticResource.GetAppResourceByKey("title_Notice"), MessageBoxButton.OK, MessageBoxImage.Information);
                //发送成功后记录UI配置
                OldDeviceConfig = newDeviceConfig;
                // Tells bindings to re-read LibsEnableStatus, which may depend on the baseline
                // just replaced.
                OnPropertyChanged(nameof(LibsEnableStatus));
            }
            else
            {
                //传输命令失败，弹出提示
                if (showMesBox) MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg11"), StaticResource.GetAppResourceByKey("title_Warning"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // A network change takes precedence: the app reconnects to the new address. Otherwise,
            // restart-only changes wait 20 s for the device to reboot before reconnecting to the
            // current IP. This runs whether or not the send succeeded.
            if (!string.IsNullOrEmpty(netCmw))
            {
                SubBaseWindow loadingWindow = new SubBaseWindow("Waiting...");
                SubBaseWindow.DelegateNonParmAndNonReturn delegateNonParmAndNonReturn = () =>
                {
                    X4Reconnect(changedip);
                };
                loadingWindow.NonParmAndNonReturnMethod(delegateNonParmAndNonReturn);
            }
            else if (!string.IsNullOrEmpty(restartCmw))
            {
                SubBaseWindow loadingWindow = new SubBaseWindow("Waiting...");
                SubBaseWindow.DelegateNonParmAndNonReturn delegateNonParmAndNonReturn = () =>
                {
                    Thread.Sleep(20000);
                    X4Reconnect(currentItem.DeviceIP);
                };
                loadingWindow.NonParmAndNonReturnMethod(delegateNonParmAndNonReturn);
            }
            // The panels are reloaded only when reRead is set and network keys were part of the
            // write.
            if (reRead && !string.IsNullOrEmpty(netCmw))
            {
                SetUIConfig(false);
            }
        }

        private void WriteConfigAll(DeviceConfig newDeviceConfig, bool showMesBox = false, bool reRead = false)
        {
            // Sends the whole configuration as one command built from the scanner's JSON object,
            // without comparing it to the baseline.
            string cmd = newDeviceConfig.GetString(scanner.mJObject);
            List<string> cmds = new List<string>();
            if (!string.IsNullOrEmpty(cmd)) cmds.Add(cmd);
            int ret = scanner.LoopSend(cmds);
            // A failed send shows no message and keeps the old baseline; reRead still reloads the
            // panels either way.
            if (ret == 0)
            {
                if (showMesBox) MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg10"), StaticResource.GetAppResourceByKey("title_Notice"), MessageBoxButton.OK, MessageBoxImage.Information);
                //发送成功后记录UI配置
                OldDeviceConfig = newDeviceConfig;
            }
            if (reRead)
            {
                SetUIConfig(false);
            }
        }

        /// <summary>
        /// 获取UI配置
        /// </summary>
        /// <returns></returns>
        private DeviceConfig GetUIConfig()
        {
            // Starts from a DeepCopy of the scanner's configuration made with the scanner's
            // contract resolver, then lets each panel write its values into that copy.
            IContractResolver iContractResolver = scanner.GetJasonRuler();
            DeviceConfig newDeviceConfig = DeviceConfig.DeepCopy(scanner.DeviceConfig, iContractResolver);
            ImageParams.GetParams(ref newDeviceConfig);
            ImageTranParams.GetParams(ref newDeviceConfig);
            AutoAdaptParams.GetParms(ref newDeviceConfig);
            // The light state is taken from the light control's view model, not from a params
            // object.
            newDeviceConfig.defaultLib.IMAGE_PARAM_lightCtl = (byte)(view.light.DataContext as UserControls.ucLightControlViewModel).LightState;
            // Every library panel writes its own section, in list order.
            for (byte i = 0; i < LibParamas.Count; i++)
            {
                LibParamas[i].GetLibConfig(ref newDeviceConfig);
            }
            GetDecodeParams(ref newDeviceConfig);
            InputParams.GetParams(ref newDeviceConfig);
            OutputParams.GetParams(ref newDeviceConfig);
            DeviceConnectParams.GetParams(ref newDeviceConfig);
            GeneralControlParams.GetParams(ref newDeviceConfig);
            DecodeParams.GetParams(ref newDeviceConfig);
            // The output formats are read from the view control before DataFormatterParams writes
            // its values. Where both touch the same fields, the later writer wins.
            newDeviceConfig.multiLib.dataFormatter_outDataFMTs = view.ucOutDataFMT.GetParmas();
            DataFormatterParams.GetParams(ref newDeviceConfig);
            MatchParams.GetParams(ref newDeviceConfig);
            DataEdit.GetParams(ref newDeviceConfig);
            // The multi-barcode rules need the image width and height from the scanner.
            MultiBarCodeRule.GetParams(scanner.ImageWidth, scanner.ImageHeight, ref newDeviceConfig);
            // This debug print indexes the first multi-decode rule, so the list must hold at least
            // one entry here.
            Console.WriteLine(newDeviceConfig.multiLib.multiBarCodeRule_multiDecRule1s[0].sn_on.ToString() + ";" + newDeviceConfig.multiLib.multiBarCodeRule_multiDecRule1s[0].sn_str);
            CombineNetWorkModel.GetParams(ref newDeviceConfig);
            PLCParams.GetParams(ref newDeviceConfig);
            this.ScriptParamsViewModel.GetParams(ref newDeviceConfig);
            FTPParams.GetParams(ref newDeviceConfig);
            AddParams.GetParams(ref newDeviceConfig);
            // TOF trigger settings are collected only for T_MicroStar devices, the type SetUIConfig fills them for.
            if (currentItem.Type == DeviceType.T_MicroStar)
            {
                TOFTrigerParams.GetParams(ref newDeviceConfig);
            }
            return newDeviceConfig;
        }
    }

}
