/*
 * Runs the main window's device workflows: one-shot auto-focus and auto-tune runs, cancelling a
 * tune, reading and writing the device configuration, changing a device IP, folding devices into a
 * collapsible group in the network tree, and editing light and image-processing parameters in
 * small modal windows. Focus and tune follow one pattern: the scanner's keyLearning event is
 * reset, the start call must return zero, and then a background thread waits on the event and
 * hands the outcome back to the view's dispatcher. Most command predicates require a connected
 * device with an IP and none of the scanner's preview, focus, tuning, stopping or test flags set.
 * The tune button switches between the tune and cancel commands by rewriting its Command and
 * Content. DeviceListfold holds the folded devices, and UpdateDevGroup rebuilds the selected
 * adapter's tree children from DevicesList and that list after every change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Dornerix.Common;
using Dornerix.MiraLin.Model;

using MiraLin;
using QuabeRex.Helper;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.UserControls;
using QuabeRex.Views;

namespace QuabeRex.ViewModels
{
    partial class MainViewModel : ObservableObject
    {
        private void AutoFocus(object obj)
        {
            // If live preview is running, it is first toggled through the play/pause button, but
            // only while that button's tooltip shows the pause text.
            if (scanner.IsOnPreview)
            {
                if (view.btnPlayPause.ToolTip.ToString() == Application.Current.Resources["toolbarPauseTip"].ToString())
                {
                    // The button's Click event is raised and its command is executed, so both the
                    // code-behind handlers and the bound command run, in that order.
                    view.btnPlayPause.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    view.btnPlayPause.Command.Execute(view.btnPlayPause.CommandParameter);
                }
            }

            // Both focus and tune wait on keyLearning, so a signal left by an earlier run is
            // cleared before the device is started, and a quick end signal is kept.
            scanner.keyLearning.Reset();
            // A non-zero result means the device did not start focusing; a warning is shown and no
            // wait thread is started.
            if (scanner.StartAutoFocus() != 0)
            {
                MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg33"), StaticResource.GetAppResourceByKey("title_Warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Image editing is turned off and the command predicates are refreshed before the
            // progress bar starts, so the UI is locked for the whole run.
            IsCanEditImage = false;
            CMDAutoFocus?.NotifyCanExecuteChanged();
            StartScrollBar();
            Stopwatch watch = new Stopwatch();
            new Thread(() =>
            {
                watch.Restart();
                // The wait lasts at most 100000 ms, which is 100 s. A timeout gives signaled =
                // false, and that case is logged and reported the same way as a failed focus.
                bool signaled = scanner.keyLearning.WaitOne(100000);
                watch.Stop();
                // The focus result flag is read only after a signal. The three labels mark
                // success, a signalled failure and a timeout.
                bool success = signaled && scanner.IsAutoFocusSuccess;
                string label = success ? "对焦成功耗时(ms)：" : signaled ? "对焦失败耗时(ms)：" : "对焦超时耗时(ms)：";
                Console.WriteLine(label + watch.ElapsedMilliseconds.ToString());
                // UI state and message boxes must be touched on the view's thread, so the result
                // is marshalled back before they are changed.
                ControlDisplayHelper.InvokeIfRequired(view, () =>
                {
                    IsCanEditImage = true;
                    // Cancelling the shared token source is how this run ends the work begun by
                    // StartScrollBar.
                    cancellationTokenSource.Cancel();
                    CMDAutoFocus?.NotifyCanExecuteChanged();
                    if (success)
                    {
                        MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg30"), StaticResource.GetAppResourceByKey("title_Notice"), MessageBoxButton.OK, MessageBoxImage.Information);
                        // ProgressStep is set to 1000 only on success; failure and timeout leave
                        // it where it was.
                        ProgressStep = 1000;
                    }
                    else
                    {
                        MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg43"), StaticResource.GetAppResourceByKey("title_Notice"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                });
            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// Created once on first access. Later refreshes go through NotifyCanExecuteChanged on this
        /// same instance.
        /// </summary>
        public RelayCommand<object> CMDAutoTune
        {
            get
            {
                if (cMDAutoTune == null)
                {
                    cMDAutoTune = new RelayCommand<object>(PerformCMDAutoTune, CanAutoTune);
                }
                return cMDAutoTune;
            }
        }

        /// <summary>
        /// Tuning is allowed only with a connected device that has an IP and an idle scanner; any
        /// active preview, focus, tune, stop or test disables it.
        /// </summary>
        private bool CanAutoTune(object obj)
        {
            return IsConnected
                && currentItem != null
                && currentItem.Device.Ip != null
                && !scanner.IsOnPreview
                && !scanner.IsOnAutoFocus
                && !scanner.IsOnAutoTuning
                && !scanner.IsOnStopAutoTuning
                && !scanner.IsOnTest;
        }

        private void PerformCMDAutoTune(object obj)
        {
            // The parameters are seeded with the current light state from the light control's view
            // model, so the tune starts from the lights the user selected.
            AutoAdaptParams.SetParams((byte)(view.light.DataContext as ucLightControlViewModel).LightState);
            string softwareVersion = currentItem.SoftwareVersion.Trim();
            // The version test is a plain string comparison, so it only orders correctly when
            // versions share the "Vxx.xx.xx" shape. For example, "V04.00.10" passes because '1' >
            // '0' at the first differing character. Fixed scanners and long-range devices always
            // get the full command, whatever their version.
            bool sendFullCommand =
                (softwareVersion.CompareTo("V04.00.08") >= 0
                    && (currentItem.Type == DeviceType.SmartCamera || currentItem.Type == DeviceType.SmartCameraPro))
                || currentItem.Type == DeviceType.FixedScanner
                || currentItem.Type == DeviceType.LongRange;
            string command = sendFullCommand ? AutoAdaptParams.GetCommandString() : AutoAdaptParams.GetCommandStringPart();
            // The parameter command must be accepted (return 0 within 5000 ms) before tuning
            // starts; on failure no tune is attempted.
            if (scanner.SendCMD(command, 5000) == 0)
            {
                Console.WriteLine(command);
            }
            else
            {
                MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg27"), StaticResource.GetAppResourceByKey("title_Warning"), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // The 2000 ms delay applies unless both the light mode and the image preprocess mode
            // are non-zero. For example, LightMode 1 with ImagePreprocessMode 0 gives a delay of
            // 2000.
            int delay = (AutoAdaptParams.LightMode != 0 && AutoAdaptParams.ImagePreprocessMode != 0) ? 0 : 2000;
            // Reset before starting so that a leftover signal from an earlier focus or tune cannot
            // end this wait at once.
            scanner.keyLearning.Reset();
            if (scanner.StartAutoTune(delay) != 0)
            {
                MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg27"), StaticResource.GetAppResourceByKey("title_Warning"), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            IsCanEditImage = false;
            StartScrollBar();
            // The tuned values are cleared so that ApplyAutoTuneResult only applies values
            // reported during this run; any left null are skipped there.
            expo = null;
            gain = null;
            light = null;
            Stopwatch watch = new Stopwatch();
            new Thread(() =>
            {
                watch.Restart();
                // The timeout is 600000000 ms, about 6.9 days, so in practice the wait ends only
                // on a signal.
                bool signaled = scanner.keyLearning.WaitOne(600000000);
                watch.Stop();
                // The tune result flag is read only after a signal; signaled then tells failure
                // (msg31) apart from timeout (msg32) below.
                bool success = signaled && scanner.IsOnAutoTuningSuccess;
                string label = success ? "调谐成功耗时(ms)：" : signaled ? "调谐失败耗时(ms)：" : "调谐超时耗时(ms)：";
                Console.WriteLine(label + watch.ElapsedMilliseconds.ToString());
                // Both the focus and tune commands are refreshed because the scanner's tuning flag
                // gates each of them.
                ControlDisplayHelper.InvokeIfRequired(view, () =>
                {
                    ResetAutoTune();
                    cancellationTokenSource.Cancel();
                    CMDAutoFocus?.NotifyCanExecuteChanged();
                    CMDAutoTune?.NotifyCanExecuteChanged();
                    if (success)
                    {
                        ProgressStep = 1000;
                        // Applying the result asks the user to confirm before anything is written
                        // to the device.
                        ApplyAutoTuneResult();
                    }
                    else
                    {
                        string messageKey = signaled ? "msg31" : "msg32";
                        MessageBox.Show(view, StaticResource.GetAppResourceByKey(messageKey), StaticResource.GetAppResourceByKey("title_Notice"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                });
            })
            { IsBackground = true }.Start();

            // The command parameter must be the invoking Button. It is switched to the cancel
            // command with stop-tune text, so the same button now stops the run.
            Button button = obj as Button;
            button.SetValue(Button.CommandProperty, CMDCancelAutoTune);
            button.SetResourceReference(Button.ContentProperty, "btnStopTuneContent");
        }

        private void ApplyAutoTuneResult()
        {
            // OK keeps the tuned values and writes them; Cancel reloads the configuration with
            // Read(false).
            if (MessageBox.Show(StaticResource.GetAppResourceByKey("msg6"), StaticResource.GetAppResourceByKey("title_Notice"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // The image-data handler is detached while parameters change and is attached again
                // afterwards, so frames are not handled in the middle of an update.
                scanner.ReceiveImageDataEvent -= Scanner_ReceiveImageDataEvent;
                if (expo.HasValue)
                {
                    // Exposure is cast to int, which truncates any fractional part.
                    ImageParams.ExposureValue = (int)expo.Value;
                }
                if (gain.HasValue)
                {
                    ImageParams.GainValue = gain.Value;
                }
                // A light value of zero or less is ignored, so the current light selection stays.
                if (light.HasValue && light.Value > 0)
                {
                    ucLightControlViewModel lightModel = view.light.DataContext as ucLightControlViewModel;
                    // Assigning None first means the later assignment is a real change even when
                    // the tuned state equals the current one. The notify call then pushes the
                    // state out explicitly.
                    lightModel.LightState = LightState.None;
                    lightModel.LightState = (LightState)light.Value;
                    lightModel.OnNotifyLightState(lightModel.LightState);
                }
                // This path passes false to WriteConfig, while the Write Config command passes
                // true.
                WriteConfig(false);
                scanner.ReceiveImageDataEvent += Scanner_ReceiveImageDataEvent;
            }
            else
            {
                scanner.ReceiveImageDataEvent -= Scanner_ReceiveImageDataEvent;
                ControlDisplayHelper.InvokeIfRequired(view, () =>
                {
                    Read(false);
                });
                scanner.ReceiveImageDataEvent += Scanner_ReceiveImageDataEvent;
            }
        }

        /// <summary>
        /// The cancel command is attached to the tune button while a tune runs.
        /// </summary>
        public RelayCommand<object> CMDCancelAutoTune
        {
            get
            {
                if (cMDCancelAutoTune == null)
                {
                    cMDCancelAutoTune = new RelayCommand<object>(PerformCMDCancelAutoTune, CanCancelAutoTune);
                }
                return cMDCancelAutoTune;
            }
        }

        /// <summary>
        /// Same as CanAutoTune except that a tune must be running, so cancel is only possible
        /// mid-tune.
        /// </summary>
        private bool CanCancelAutoTune(object obj)
        {
            return IsConnected
                && currentItem != null
                && currentItem.Device.Ip != null
                && !scanner.IsOnPreview
                && !scanner.IsOnAutoFocus
                && scanner.IsOnAutoTuning
                && !scanner.IsOnStopAutoTuning
                && !scanner.IsOnTest;
        }

        /// <summary>
        /// All of this runs on a background thread, so the 500 ms pause and the 5 s command wait do
        /// not block the UI.
        /// </summary>
        private void PerformCMDCancelAutoTune(object obj)
        {
            new Thread(() =>
            {
                Thread.Sleep(500);
                // After the pause, the tune may already have ended or a stop may be in progress;
                // in either case nothing is sent.
                if (!scanner.IsOnAutoTuning || scanner.IsOnStopAutoTuning)
                {
                    return;
                }

                // When the device accepts the stop, the button goes back to the tune command but
                // shows the "stopping" text until the run finishes.
                if (scanner.SendCMD("BSQTUNE", 5000) == 0)
                {
                    SingleTemplate<NLogHelper>.Instance.Info("发送一键学习停止，确定返回成功");
                    Console.WriteLine("发送一键学习停止，确定返回成功");
                    Action showStopping = () =>
                    {
                        Button button = obj as Button;
                        button.SetValue(Button.CommandProperty, CMDAutoTune);
                        button.SetResourceReference(Button.ContentProperty, "btnOnStoppingContent");
                    };
                    // Button properties need the UI thread; the action runs directly if already on
                    // it and is dispatched otherwise.
                    if (view.Dispatcher.CheckAccess())
                    {
                        showStopping();
                    }
                    else
                    {
                        view.Dispatcher.Invoke(showStopping);
                    }

                    // The fallback waits 10 s. If the button still shows the stopping text, which
                    // is read from the same resource key, tuning is stopped locally with StopTune.
                    // Any other content means the run has already completed, and the check skips
                    // the stop.
                    Task.Run(() =>
                    {
                        Thread.Sleep(10000);
                        view.Dispatcher.Invoke(() =>
                        {
                            Button button = obj as Button;
                            if (button != null && button.Content.ToString() == Application.Current.Resources["btnOnStoppingContent"].ToString())
                            {
                                SingleTemplate<NLogHelper>.Instance.Info("收到停止学习OK指令后10s，未收到AS，主动停止学习");
                                scanner.StopTune();
                            }
                        });
                    });
                }
                else
                {
                    // If the device rejects or does not answer the stop command, tuning is stopped
                    // locally right away from this background thread.
                    SingleTemplate<NLogHelper>.Instance.Info("发送一键学习停止，确定返回失败");
                    Console.WriteLine("发送一键学习停止，确定返回失败");
                    scanner.StopTune();
                }
            })
            { IsBackground = true }.Start();
        }

        public RelayCommand<object> CMDReadConfig
        {
            get
            {
                if (cMDReadConfig == null)
                {
                    cMDReadConfig = new RelayCommand<object>(ReadConfig, CanReadConfig);
                }
                return cMDReadConfig;
            }
        }

        /// <summary>
        /// Uses the same idle-scanner conditions as CanAutoTune.
        /// </summary>
        private bool CanReadConfig(object obj)
        {
            return IsConnected
                 && currentItem != null
                 && currentItem.Device.Ip != null
                 && !scanner.IsOnPreview
                 && !scanner.IsOnAutoFocus
                 && !scanner.IsOnAutoTuning
                 && !scanner.IsOnStopAutoTuning
                 && !scanner.IsOnTest;
        }

        /// <summary>
        /// The command parameter is ignored; reading always passes true to SetUIConfig.
        /// </summary>
        private void ReadConfig(object obj)
        {
            SetUIConfig(true);
        }

        public RelayCommand<object> CMDWriteConfig
        {
            get
            {
                if (cMDWriteConfig == null)
                {
                    cMDWriteConfig = new RelayCommand<object>(WriteConfig, CanWriteConfig);
                }
                return cMDWriteConfig;
            }
        }

        private bool CanWriteConfig(object obj)
        {
            return IsConnected
                 && currentItem != null
                 && currentItem.Device.Ip != null
                 && !scanner.IsOnPreview
                 && !scanner.IsOnAutoFocus
                 && !scanner.IsOnAutoTuning
                 && !scanner.IsOnStopAutoTuning
                 && !scanner.IsOnTest;
        }

        /// <summary>
        /// The command parameter is ignored; this overload forwards true to WriteConfig(bool).
        /// </summary>
        private void WriteConfig(object obj)
        {
            WriteConfig(true);
        }

        public RelayCommand CMDModifyIP
        {
            get
            {
                if (cMDModifyIP == null)
                {
                    cMDModifyIP = new RelayCommand(ModifyIP, CanModifyIP);
                }
                return cMDModifyIP;
            }
        }

        /// <summary>
        /// IP changes are only allowed while disconnected, and only when the tree selection is a
        /// single device, not the folded group.
        /// </summary>
        private bool CanModifyIP()
        {
            return !IsConnected
                   && currentItem != null
                   && currentItem.Device.Ip != null
                   && !scanner.IsOnPreview
                    && selectViewItem.DataContext is DeviceInfoModel;
        }

        private void ModifyIP()
        {
            // The window is kept in a field and its view model's messages are routed to this view
            // model; the dialog is modal and owned by the main window.
            modfiyIP = new ModfiyIPWindow(currentItem.Device.Loaclip, currentItem.Device.Ip);
            (modfiyIP.DataContext as ModfiyIPViewModel).SendMessageEvent += MainViewModel_SendMessageEvent;
            modfiyIP.Owner = view;
            modfiyIP.ShowDialog();
        }

        public RelayCommand CMDFoldDevices
        {
            get
            {
                if (cMDFoldDevices == null)
                {
                    cMDFoldDevices = new RelayCommand(FoldDevices, CanFoldDevices);
                    // CommunityToolkit commands do not listen to WPF's requery, so this hook
                    // re-evaluates CanFoldDevices whenever WPF suggests it. That matters because
                    // the predicate depends on tree selection, which raises no notification of its
                    // own.
                    CommandManager.RequerySuggested += (sd, args) => { cMDFoldDevices.NotifyCanExecuteChanged(); };
                }
                return cMDFoldDevices;
            }
        }

        private bool CanFoldDevices()
        {
            // Folding requires a disconnected state and a selected device that is not already in
            // DeviceListfold, compared with IsSame.
            return !IsConnected
                    && currentItem != null
                    && currentItem.Device.Ip != null
                    && !scanner.IsOnPreview
                    && selectViewItem.DataContext is DeviceInfoModel dimm
                    && DeviceListfold.FindIndex(x => x.IsSame(dimm)) < 0;
        }

        private void FoldDevices()
        {
            // The device is added to the fold list and the adapter's children are rebuilt, which
            // moves it into the folded group node.
            AddDeviceToList(currentItem, DeviceListfold);
            UpdateDevGroup();
        }

        public RelayCommand CMDCloseFoldDevices
        {
            get
            {
                if (cMDCloseFoldDevices == null)
                {
                    cMDCloseFoldDevices = new RelayCommand(CloseFoldDevices, CanCloseFoldDevices);
                    CommandManager.RequerySuggested += (sd, args) => { cMDCloseFoldDevices.NotifyCanExecuteChanged(); };
                }
                return cMDCloseFoldDevices;
            }
        }

        /// <summary>
        /// Enabled when either the folded group node (a List&lt;DeviceInfoModel&gt;) or a single
        /// device is selected.
        /// </summary>
        private bool CanCloseFoldDevices()
        {
            return !IsConnected
                    && currentItem != null
                    && currentItem.Device.Ip != null
                    && !scanner.IsOnPreview
                    && (selectViewItem.DataContext is List<DeviceInfoModel>
                    || selectViewItem.DataContext is DeviceInfoModel);
        }

        private void CloseFoldDevices()
        {
            // Selecting the group node unfolds every folded device from the current adapter. The
            // selected interface must be a NetworkAdapterInfo, because its IPv4 is read without a
            // null check.
            if (selectViewItem.DataContext is List<DeviceInfoModel>)
            {
                List<DeviceInfoModel> list = new List<DeviceInfoModel>(DeviceListfold.ToList().FindAll(x => x.LocalIP == (selectCommunicationInterface as NetworkAdapterInfo).IPV4));
                // Removal iterates over a copy, so RemoveDeviceFormList can change DeviceListfold
                // without breaking the enumeration.
                list.ToList().ForEach(x => RemoveDeviceFormList(x, DeviceListfold));
                UpdateDevGroup();
            }
            else if (selectViewItem.DataContext is DeviceInfoModel)
            {
                // With a single device selected, only folded entries with the same adapter IP and
                // device IP are removed. If none match, the tree is still rebuilt with no change.
                List<DeviceInfoModel> list = new List<DeviceInfoModel>(DeviceListfold.ToList().FindAll(x => x.LocalIP == (selectCommunicationInterface as NetworkAdapterInfo).IPV4 && x.DeviceIP == (selectViewItem.DataContext as DeviceInfoModel).DeviceIP));
                list.ToList().ForEach(x => RemoveDeviceFormList(x, DeviceListfold));
                UpdateDevGroup();
            }
            else
            {
                return;
            }
        }

        private void UpdateDevGroup()
        {
            List<object> devListobjs = new List<object>();
            List<DeviceInfoModel> tobeFlodItems = new List<DeviceInfoModel>();
            // Each known device lands in one of three places: the fold bucket if it is folded and
            // on the selected adapter, a direct child if it is only on that adapter, or nowhere if
            // it belongs to another adapter. When the selected interface is not a
            // NetworkAdapterInfo, nothing is added.
            DevicesList.ToList().ForEach(x =>
            {
                if (DeviceListfold.Count > 0 &&
                DeviceListfold.ToList().Exists(dev =>
                {
                    if (selectCommunicationInterface is NetworkAdapterInfo adapter)
                        return (adapter).IPV4 == x.LocalIP && dev.LocalIP == x.LocalIP && dev.DeviceIP == x.DeviceIP;
                    else
                        return false;
                }))
                {
                    tobeFlodItems.Add(x);
                }
                else
                {
                    if (selectCommunicationInterface is NetworkAdapterInfo adapter)
                    {
                        if ((adapter).IPV4 == x.LocalIP)
                        {
                            devListobjs.Add(x);
                        }
                    }

                }
            });

            // 排序
            if (devListobjs.Count >= 2)
            {
                devListobjs.Sort(delegate (object x, object y)
                {
                    return Version.Parse((x as DeviceInfoModel).DeviceIP).CompareTo(Version.Parse((y as DeviceInfoModel).DeviceIP));
                });
            }
            if (tobeFlodItems.Count > 0)
            {
                // The fold bucket is added as one child object after the sorted devices, so it
                // always appears last and is not part of the sort.
                devListobjs.Add(tobeFlodItems);
            }

            // The adapter's tree container must already exist, since the result of the cast is
            // used without a null check.
            DependencyObject item = view.netTreeView.ItemContainerGenerator.ContainerFromItem(selectCommunicationInterface);
            (item as TreeViewItem).ItemsSource = devListobjs; ;
            if (devListobjs != null && devListobjs.Count > 0)
            {
                (item as TreeViewItem).IsExpanded = true;
            }
            (item as TreeViewItem).UpdateLayout();
            // UpdateLayout above makes the container generator build child containers, so the fold
            // node for this exact list instance can be found. If there is none, the group's items
            // are left unassigned.
            DependencyObject foldItem = (item as TreeViewItem).ItemContainerGenerator.ContainerFromItem(tobeFlodItems);
            if (foldItem != null)
            {
                (foldItem as TreeViewItem).ItemsSource = tobeFlodItems;
            }
            // Task.Run followed by Dispatcher.Invoke queues the tree refresh as a separate
            // dispatcher operation, which runs after the current UI work completes.
            Task.Run(() =>
            {
                view.Dispatcher.Invoke(() =>
                {
                    UpdataTreeView(view.netTreeView);
                });
            });
            if (SelectViewItem.Items.Count > 0)
            {
                SelectViewItem.IsExpanded = true;
            }
        }

        /// <summary>
        /// The devices of DevicesList found through the given adapter are placed under it,
        /// unsorted. Folds match on local and device IP only.
        /// </summary>
        private void UpdateDevGroup(CommunicationInterface selectInterface)
        {
            // Unlike the parameterless overload, this version neither calls UpdateLayout nor
            // expands anything. The fold node's container may therefore not exist yet, and its
            // ItemsSource is then left unset.
            List<object> devListobjs = new List<object>();
            List<DeviceInfoModel> tobeFlodItems = new List<DeviceInfoModel>();
            // With a non-adapter interface the filter passes every device in DevicesList.
            DevicesList.Where(x => !(selectInterface is NetworkAdapterInfo adapter) || adapter.IPV4 == x.LocalIP).ToList().ForEach(x =>
            {
                if (DeviceListfold.Count > 0 &&
                DeviceListfold.ToList().Exists(dev => dev.LocalIP == x.LocalIP && dev.DeviceIP == x.DeviceIP))
                {
                    tobeFlodItems.Add(x);
                }
                else
                {
                    devListobjs.Add(x);
                }
            });
            if (tobeFlodItems.Count > 0)
            {
                devListobjs.Add(tobeFlodItems);
            }

            DependencyObject item = view.netTreeView.ItemContainerGenerator.ContainerFromItem(selectInterface);
            (item as TreeViewItem).ItemsSource = devListobjs; ;
            DependencyObject foldItem = (item as TreeViewItem).ItemContainerGenerator.ContainerFromItem(tobeFlodItems);
            if (foldItem != null)
            {
                (foldItem as TreeViewItem).ItemsSource = tobeFlodItems;
            }
            Task.Run(() =>
            {
                view.Dispatcher.Invoke(() =>
                {
                    UpdataTreeView(view.netTreeView);
                });
            });
        }

        private void UpdateDevAllGroup()
        {
        }

        /// <summary>
        /// No CanExecute predicate is given, so the command is always enabled.
        /// </summary>
        public RelayCommand<LibParama> CMDSetLight
        {
            get
            {
                if (cMDSetLight == null)
                {
                    cMDSetLight = new RelayCommand<LibParama>(SetLight);
                }
                return cMDSetLight;
            }
        }

        /// <summary>
        /// A fixed 350×450 modal window hosts a light control seeded with the current light group
        /// and device type.
        /// </summary>
        private void SetLight(LibParama pams)
        {
            ucLightControl setlight = new ucLightControl(pams.Lightgroup, currentItem.Type);
            Window win = new Window() { Height = 450, Width = 350, WindowStartupLocation = WindowStartupLocation.CenterOwner, ResizeMode = ResizeMode.NoResize };
            win.Owner = view;
            win.Content = setlight;
            win.ShowDialog();
            // The light state is read back after the dialog closes, however it was closed, and
            // overwrites Lightgroup as a byte.
            byte setlightByte = (byte)(setlight.DataContext as ucLightControlViewModel).LightState;
            pams.Lightgroup = setlightByte;
        }

        public RelayCommand<object> CMDSetImagePro
        {
            get
            {
                if (cMDSetImagePro == null)
                {
                    cMDSetImagePro = new RelayCommand<object>(SetImagePro);
                }
                return cMDSetImagePro;
            }
        }

        /// <summary>
        /// The parameter must be a LibParama. Its ImagePro value seeds the control and is replaced
        /// by the control's value when the modal window closes.
        /// </summary>
        private void SetImagePro(object obj)
        {
            ucImageProControl image = new ucImageProControl((obj as LibParama).ImagePro);
            Window win = new Window() { Height = 250, Width = 220, WindowStartupLocation = WindowStartupLocation.CenterOwner, ResizeMode = ResizeMode.NoResize };
            win.Title = StaticResource.GetAppResourceByKey("imagePro_Title");
            win.Owner = view;
            win.Content = image;
            win.ShowDialog();
            (obj as LibParama).ImagePro = image.GetImagePro();
        }

        /// <summary>
        /// Created lazily with no CanExecute predicate, so the command is always enabled.
        /// </summary>
        public RelayCommand<object> CMDSetCodeParam
        {
            get
            {
                if (cMDSetCodeParam == null)
                {
                    cMDSetCodeParam = new RelayCommand<object>(SetCodeParam);
                }
                return cMDSetCodeParam;
            }
        }
    }
}
