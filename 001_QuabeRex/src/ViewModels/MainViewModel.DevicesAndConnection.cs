/*
 * Manages the scanner device list and the connection lifecycle of the main window: it finds
 * devices on an adapter, adds and deletes them, connects, disconnects, and starts and stops
 * preview. After each connect it adjusts UI limits and module visibility for the device type and
 * software version. Connect runs in a set order: it drops any old connection, calls connect(),
 * then RequestDevinfo, then the read command and both UI updates, and finally rebuilds
 * CombineNetList inside a loading window. The methods share the scanner, currentItem,
 * connectedItem, isHeartFail, DevicesList and the view. Each command's CanExecute gates it on
 * those flags and on the scanner's busy states.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Dornerix.Common;
using Dornerix.MiraLin.Model;
using QuabeRex.Helper;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.UserControls;
using QuabeRex.Views;
using MiraLin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace QuabeRex.ViewModels
{
    partial class MainViewModel : ObservableObject
    {
        /// <summary>
        /// 根据版本号更新UI标志
        /// </summary>
        private void UpdataUIModuleByVersion()
        {
            // Version gating only runs when ModuleVerionControl is set; otherwise every visibility
            // keeps its previous value. Each feature is visible only when SoftwareVersion lies
            // inside an inclusive [start, end] window. An empty bound leaves that side open. The
            // check is a plain string CompareTo, so with start "2.3.0" a version of "2.1.0" hides
            // the module.
            if (StaticResource.ModuleVerionControl)
            {
                // X4Pro and X4Pro3DMini share the X4Pro bounds. Types other than these and X4 skip
                // this whole method, so their visibilities are left as the previous device set
                // them.
                if (CurrentItem.Type == DeviceType.X4Pro || CurrentItem.Type == DeviceType.X4Pro3DMini)
                {
                    //PLC模块范围
                    if (!string.IsNullOrEmpty(StaticResource.ModulePLCSoftStartVersionX4Pro) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.ModulePLCSoftStartVersionX4Pro) < 0)
                    {
                        // Only strictly lower versions are hidden, so a version equal to the start
                        // bound stays visible.
                        PLCVisibility = Visibility.Collapsed;
                    }
                    else if (!string.IsNullOrEmpty(StaticResource.ModulePLCSoftEndVersionX4Pro) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.ModulePLCSoftEndVersionX4Pro) > 0)
                    {
                        // Only strictly higher versions are hidden, so a version equal to the end
                        // bound stays visible.
                        PLCVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        PLCVisibility = Visibility.Visible;
                    }

                    //脚本模块范围
                    if (!string.IsNullOrEmpty(StaticResource.ModuleScriptSoftStartVersionX4Pro) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.ModuleScriptSoftStartVersionX4Pro) < 0)
                    {
                        ScriptVisibility = Visibility.Collapsed;
                    }
                    else if (!string.IsNullOrEmpty(StaticResource.ModuleScriptSoftEndVersionX4Pro) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.ModuleScriptSoftEndVersionX4Pro) > 0)
                    {
                        ScriptVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ScriptVisibility = Visibility.Visible;
                    }

                    //总线握手功能范围
                    if (!string.IsNullOrEmpty(StaticResource.FunctionHandshakingSoftStartVersionX4Pro) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.FunctionHandshakingSoftStartVersionX4Pro) < 0)
                    {
                        // Handshaking uses the same inclusive window rule as PLC and script, with
                        // its own X4Pro bounds.
                        FunctionHandshakingVisibility = Visibility.Collapsed;
                    }
                    else if (!string.IsNullOrEmpty(StaticResource.FunctionHandshakingSoftEndVersionX4Pro) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.FunctionHandshakingSoftEndVersionX4Pro) > 0)
                    {
                        FunctionHandshakingVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        FunctionHandshakingVisibility = Visibility.Visible;
                    }

                    //总线心跳功能范围
                    if (CurrentItem.Type == DeviceType.X4Pro3DMini)
                    {
                        // X4Pro3DMini never gets the heartbeat function, whatever its version.
                        FunctionHeartbeatVisibility = Visibility.Collapsed;
                    }
                    else if (CurrentItem.Type == DeviceType.X4Pro)
                    {
                        // Plain X4Pro gets the heartbeat function by the same window rule as the
                        // other features.
                        if (!string.IsNullOrEmpty(StaticResource.FunctionHeartbeatSoftStartVersionX4Pro) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.FunctionHeartbeatSoftStartVersionX4Pro) < 0)
                        {
                            FunctionHeartbeatVisibility = Visibility.Collapsed;
                        }
                        else if (!string.IsNullOrEmpty(StaticResource.FunctionHeartbeatSoftEndVersionX4Pro) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.FunctionHeartbeatSoftEndVersionX4Pro) > 0)
                        {
                            FunctionHeartbeatVisibility = Visibility.Collapsed;
                        }
                        else
                        {
                            FunctionHeartbeatVisibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        FunctionHeartbeatVisibility = Visibility.Collapsed;
                    }
                }
                else if (CurrentItem.Type == DeviceType.X4)
                {
                    //PLC模块范围
                    if (!string.IsNullOrEmpty(StaticResource.ModulePLCSoftStartVersionX4) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.ModulePLCSoftStartVersionX4) < 0)
                    {
                        // X4 repeats the X4Pro logic with its own X4 bound set, and it includes
                        // heartbeat with no per-model exception.
                        PLCVisibility = Visibility.Collapsed;
                    }
                    else if (!string.IsNullOrEmpty(StaticResource.ModulePLCSoftEndVersionX4) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.ModulePLCSoftEndVersionX4) > 0)
                    {
                        PLCVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        PLCVisibility = Visibility.Visible;
                    }

                    //脚本模块范围
                    if (!string.IsNullOrEmpty(StaticResource.ModuleScriptSoftStartVersionX4) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.ModuleScriptSoftStartVersionX4) < 0)
                    {
                        ScriptVisibility = Visibility.Collapsed;
                    }
                    else if (!string.IsNullOrEmpty(StaticResource.ModuleScriptSoftEndVersionX4) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.ModuleScriptSoftEndVersionX4) > 0)
                    {
                        ScriptVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ScriptVisibility = Visibility.Visible;
                    }

                    //总线握手功能范围
                    if (!string.IsNullOrEmpty(StaticResource.FunctionHandshakingSoftStartVersionX4) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.FunctionHandshakingSoftStartVersionX4) < 0)
                    {
                        FunctionHandshakingVisibility = Visibility.Collapsed;
                    }
                    else if (!string.IsNullOrEmpty(StaticResource.FunctionHandshakingSoftEndVersionX4) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.FunctionHandshakingSoftEndVersionX4) > 0)
                    {
                        FunctionHandshakingVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        FunctionHandshakingVisibility = Visibility.Visible;
                    }

                    //总线心跳功能范围
                    if (!string.IsNullOrEmpty(StaticResource.FunctionHeartbeatSoftStartVersionX4) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.FunctionHeartbeatSoftStartVersionX4) < 0)
                    {
                        FunctionHeartbeatVisibility = Visibility.Collapsed;
                    }
                    else if (!string.IsNullOrEmpty(StaticResource.FunctionHeartbeatSoftEndVersionX4) && CurrentItem.SoftwareVersion.CompareTo(StaticResource.FunctionHeartbeatSoftEndVersionX4) > 0)
                    {
                        FunctionHeartbeatVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        FunctionHeartbeatVisibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// The setter always raises PropertyChanged, even when the value is unchanged, by naming
        /// the property as a string literal; that literal has to match the property name.
        /// </summary>
        public Visibility VisibilityX5Mini
        {
            get { return visibilityX5Mini; }
            set
            {
                visibilityX5Mini = value;
                OnPropertyChanged("VisibilityX5Mini");
            }
        }

        /// <summary>
        /// 更改设备类型时，更改UI对应的模块
        /// </summary>
        private void UpdataUIModuleByType()
        {
            // The light control is told the type first. After that come two independent blocks:
            // the first sets focal, interval and gain limits per type, and the second sets
            // exposure, autofocus, burst and read-count options.
            view.light.UpdateDev(CurrentItem.Type);
            if (CurrentItem.Type == DeviceType.X4Pro || CurrentItem.Type == DeviceType.X4Pro3DMini)
            {
                MaxFocal = 1000;
                MinIntervalTime = 18;
                MaxGain = 112;
                view.groupX4Usb.Visibility = Visibility.Hidden;
            }
            else if (CurrentItem.Type == DeviceType.X4)
            {
                MaxFocal = 1500;
                MinIntervalTime = 25;
                MaxGain = 220;
                view.groupX4Usb.Visibility = Visibility.Visible;
            }
            else if (CurrentItem.Type == DeviceType.X5Mini)
            {
                // X5Mini does not set MaxFocal, so it keeps the value left by the previously
                // selected type.
                MinIntervalTime = 18;
                MaxGain = 58;
                view.groupX4Usb.Visibility = Visibility.Hidden;
            }

            // Worked case for X4Pro3DMini: the first block gives MaxFocal 1000, MinIntervalTime 18
            // and MaxGain 112, and this block adds MaxExpo 30000, no autofocus, no burst and
            // MaxOnceReadNum 36.
            if (CurrentItem.Type == DeviceType.X4Pro3DMini)
            {
                MaxExpo = 30000;
                AutoFocusEnable = false;
                AutoFocusGainEnable = false;
                BurstEnable = false;
                MaxOnceReadNum = 36;

                VisibilityX5Mini = Visibility.Collapsed;
            }
            else if (CurrentItem.Type == DeviceType.X5Mini)
            {
                MaxExpo = 3000;
                AutoFocusEnable = false;
                AutoFocusGainEnable = false;
                VisibilityX5Mini = Visibility.Visible;
                BurstEnable = true;
                MaxOnceReadNum = 10;
            }
            else
            {
                // Any type other than X4Pro3DMini and X5Mini falls here, including X4 and X4Pro.
                // It gets autofocus and burst, exposure up to 3000 and 36 reads at once.
                MaxExpo = 3000;
                AutoFocusEnable = true;
                AutoFocusGainEnable = true;
                BurstEnable = true;

                VisibilityX5Mini = Visibility.Collapsed;
                MaxOnceReadNum = 36;
            }
        }

        public RelayCommand<TreeViewItem> CMDUpdataTreeViewItem { get; }

        bool CanUpdataTreeViewItem(TreeViewItem obj)
        {
            return true;
        }
        /// <summary>
        /// 更新TreeView
        /// </summary>
        /// <param name="obj"></param>
        void UpdataTreeViewItem(TreeViewItem obj)
        {
            // The selection is stored before the tree is restyled, so command CanExecute checks
            // that read selectViewItem see the new node.
            SelectViewItem = obj;
            UpdataTreeView(obj);
        }


        /// <summary>
        /// 递归更新TreeView子项的状态
        /// </summary>
        /// <param name="treeitem"></param>
        void UpdataTreeView(TreeViewItem treeitem)
        {
            // ContainerFromItem returns null for items whose containers WPF has not generated yet,
            // such as those under collapsed nodes. Those subtrees are skipped.
            if (treeitem == null) { return; }
            // The original header is captured before it may be replaced, so the leaf check below
            // still tests the original object.
            var obj = treeitem.Header;
            if (obj is List<DeviceInfoModel>)
            {
                // A header holding a raw device list is shown as the localized "MenuItemFoldItems"
                // text instead.
                treeitem.Header = StaticResource.GetAppResourceByKey("MenuItemFoldItems");
            }

            // A node with no children ends the recursion. Only leaves whose header is a
            // DeviceInfoModel get the treeViewStyle style.
            if (treeitem.Items.Count == 0)
            {
                //说明是最末尾的TreeViewItem
                if (obj is DeviceInfoModel)
                {
                    treeitem.Style = view.Resources["treeViewStyle"] as Style;
                }


                return;
            }

            //寻找子项的container,进入递归
            for (int i = 0; i < treeitem.Items.Count; i++)
            {
                // The walk is depth-first over the generated child containers.
                var ob = treeitem.ItemContainerGenerator.ContainerFromItem(treeitem.Items[i]);
                UpdataTreeView(ob as TreeViewItem);
            }
        }

        /// <summary>
        /// 刷新设备
        /// </summary>
        public RelayCommand<object> CMDRefreshCommunicationInterfaceDevices { get; set; }

        bool CanRefreshCommunicationInterfaceDevices(object obj)
        {
            try
            {
                // Refresh is allowed only when the selected tree node is the active communication
                // interface, no device is marked connected and the scanner is not connected. Any
                // exception during these checks, such as a missing scanner, disables the command
                // instead of propagating.
                return selectViewItem != null
                    && selectViewItem.DataContext is CommunicationInterface
                    && (selectViewItem.DataContext as CommunicationInterface).IsEquals(SelectCommunicationInterface)
                    && (CurrentItem == null || !CurrentItem.IsConnected)
                    && !scanner.IsConnect;
            }
            catch (Exception)
            {
                return false;
            }

        }

        void RefreshCommunicationInterfaceDevices(object obj)
        {
            List<DEVICE_INFO> devs = new List<DEVICE_INFO>();
            // The scan is bound to the selected adapter's IPv4 address, and the found devices are
            // written into devs through the ref parameter.
            DornerixScanner.Scanner_EnumDevices((selectCommunicationInterface as NetworkAdapterInfo).IPV4, ref devs, 500, StaticResource.UdpSearchDelayTime);

            // Entries from this adapter are collected first and removed afterwards, because
            // removing from a standard collection while enumerating it throws. Devices found
            // through other adapters stay in the list.
            List<DeviceInfoModel> listRemoveitem = new List<DeviceInfoModel>();
            foreach (var item in DevicesList)
            {
                if (item.LocalIP == (selectCommunicationInterface as NetworkAdapterInfo).IPV4)
                {
                    listRemoveitem.Add(item);
                }
            }
            listRemoveitem.ForEach(x => DevicesList.Remove(x));
            // Every device from the fresh scan goes through AddDeviceToList. UpdateDevGroup then
            // rebuilds the tree grouping from the updated list.
            foreach (var item in devs)
            {
                AddDeviceToList(new DeviceInfoModel(item), DevicesList);
            }
            //添加之后，重组数据
            UpdateDevGroup();

        }



        /// <summary>
        /// 添加界面上的设备
        /// </summary>
        public RelayCommand<object> CMDAddDevice
        {
            get
            {
                // Built on first access and cached in the field, so every binding shares one
                // command instance. The same pattern is used for the other lazily created commands
                // below.
                if (cMDAddDevice == null)
                {
                    cMDAddDevice = new RelayCommand<object>(PerformCMDAddDevice, CanPerformCMDAddDevice);
                }
                return cMDAddDevice;
            }
        }

        void PerformCMDAddDevice(object obj)
        {
            // CanPerformCMDAddDevice guarantees that obj is a MainViewModel here. The dialog is
            // modal, so the main window is blocked until it closes.
            // The dialog adds the device it finds to devs; the new ones are then attached to the tree.
            var devs = new System.Collections.ObjectModel.ObservableCollection<DeviceInfoModel>(DevicesList);
            AddIPWindow win = new AddIPWindow(devs);
            win.Owner = view;
            // The dialog works on a copy holding the same instances, so Except with
            // DeviceInfoModel's default comparer leaves only what the dialog added. Example: list
            // {A, B}, dialog adds C, so AddDevicesManual gets [C]. A cancelled dialog adds
            // nothing.
            if (win.ShowDialog() == true) AddDevicesManual(devs.Except(DevicesList).ToList());
        }

        bool CanPerformCMDAddDevice(object obj)
        {
            // Adding is blocked while a device is connected.
            return !IsConnected && obj is MainViewModel;
        }

        /// <summary>
        /// 删除界面上设备
        /// </summary>
        public RelayCommand<object> CMDDeleteDevice
        {
            get
            {
                if (cMDDeleteDevice == null)
                {
                    cMDDeleteDevice = new RelayCommand<object>(PerformCMDDeleteDevice, CanPerformCMDDeleteDevice);
                }
                return cMDDeleteDevice;
            }
        }
        /// <summary>
        /// 删除列表中当前项
        /// </summary>
        /// <param name="obj"></param>
        void PerformCMDDeleteDevice(object obj)
        {
            // The currently selected device is removed, and the tree groups are rebuilt to match.
            DevicesList.Remove(currentItem);
            UpdateDevGroup();
        }
        bool CanPerformCMDDeleteDevice(object obj)
        {
            // Deleting needs an idle connection and a selected tree node that is a device, not an
            // interface or group node.
            return !IsConnected && currentItem != null && (selectViewItem.DataContext is DeviceInfoModel);
        }


        /// <summary>
        /// 打开控制台
        /// </summary>
        public RelayCommand<object> CMDOpenTerminal
        {
            get
            {
                if (cMDOpenTerminal == null)
                {
                    cMDOpenTerminal = new RelayCommand<object>(PerformCMDOpenTerminal, CanPerformCMDOpenTerminal);
                }
                return cMDOpenTerminal;
            }
        }

        bool CanPerformCMDOpenTerminal(object obj)
        {
            return true;
        }

 

        void PerformCMDOpenTerminal(object obj)
        {
            // One terminal window is created and reused. Its closing callbacks report two things:
            // whether the play button currently shows the play tooltip, and whether
            // InputParams.WorkMode is 1 or 3.
            if (terminalWindow == null)
            {
                terminalWindow = new TerminalWindow(scanner);
                terminalWindow.CbOnClosing += (() => { return view.btnPlayPause.ToolTip.ToString() == Application.Current.Resources["toolbarPlayTip"].ToString(); });
                terminalWindow.CbOnClosing1 += (() => { return InputParams.WorkMode == 1 || InputParams.WorkMode == 3; });
            }
            // The window is re-owned and shown only when it is not the active window. Calling this
            // again while it is in front does nothing except set the flag.
            if (!terminalWindow.IsActive)
            {
                terminalWindow.Owner = view;
                terminalWindow.Show();
            }
            isIniTerminal = true;
        }
        /// <summary>
        /// 打开设置引导
        /// </summary>
        public RelayCommand<object> CMDOpenGuide
        {
            get
            {
                if (cMDOpenGuide == null)
                {
                    cMDOpenGuide = new RelayCommand<object>(PerformCMDOpenGuide, CanPerformCMDOpenGuide);
                }
                return cMDOpenGuide;
            }
        }
        bool CanPerformCMDOpenGuide(object obj)
        {
            return true;
        }
        void PerformCMDOpenGuide(object obj)
        {
   
            // A new setup guide is created on every call and shown modally.
            SetupGuide.MainWindow setupGuide = new SetupGuide.MainWindow();
            setupGuide.ShowDialog();
        }
 
        /// <summary>
        /// 连接设备
        /// </summary>
        public RelayCommand<object> CMDConnect { get; }

        bool CanConnect(object obj)
        {
            // The parameter must be a MainViewModel whose selected tree header is a device,
            // meaning the connect came from the device area of the tree.
            bool inSel = obj != null && ((obj as MainViewModel)?.SelectViewItem?.Header) is DeviceInfoModel; //说明是在Item区进行连接的
            // Connecting also requires a device IP, an item not already connected, and a scanner
            // that is not previewing, autofocusing, tuning or testing.
            return currentItem != null && currentItem.Device.Ip != null
                && inSel
                && !currentItem.IsConnected
                && !scanner.IsOnPreview
                && !scanner.IsOnAutoFocus
                && !scanner.IsOnAutoTuning
                && !scanner.IsOnTest //正在测试中不允许连接其他的
                && (selectViewItem.DataContext is DeviceInfoModel); //且还得保证选中的对象是设备
        }
        /// <summary>
        /// 连接设备
        /// </summary>
        /// <param name="obj"></param>
        public void Connect(object obj)
        {

            //当已经连接设备，且选中的要连接的设备不是已连接的
            if (IsConnected && connectedItem.IsConnected)
            {
                //需要断开旧设备
                scanner.Disconnect();
                // EndDraw is marshalled to the view's dispatcher, so it works whichever thread
                // Connect runs on.
                view.Dispatcher.Invoke(() =>
                {
                    view.ImageDisplay.EndDraw();
                });
                // The old item takes the IsConnected value read after Disconnect, so its flag
                // follows the scanner state.
                connectedItem.IsConnected = IsConnected;

            }
            // connect() opens the link. RequestDevinfo then sends SRDVICE only if the scanner
            // reports a connection.
            connect();
            RequestDevinfo();
            if (IsConnected)
            {
                // Only a successful connect records connectedItem, clears the heartbeat failure
                // flag, enables image editing and resets the play and test buttons.
                connectedItem = currentItem;
                isHeartFail = false;
                IsCanEditImage = true;
                view.ResetBtnPlayPause();
                view.ResetBtnTest();
                //连接错误之后，重新设置操作模式
                scanner.SendCMD("BSQTUNE");
            }

            // The read command runs only if CanRead passes, which requires a connection.
            if (CMDReader.CanExecute(null)) CMDReader.Execute(null);
            // The type limits are applied before the version visibilities. Both run even after a
            // failed connect, using CurrentItem.
            UpdataUIModuleByType();
            UpdataUIModuleByVersion();
            var sub = new UserControls.LoadingWindow.SubBaseWindow("Waiting...");
            var d = new UserControls.LoadingWindow.SubBaseWindow.DelegateNonParmAndNonReturn(() =>
            {
                // Every change to CombineNetList goes through the view dispatcher, because the
                // list is rebuilt inside this delegate.
                view.Dispatcher.Invoke(() =>
                {
                    CombineNetList.Clear();
                });
                scanner.UpdataOnlineState();
                scanner.UpdataCombnetDevs();
                // Waits 50 ms after the two update calls before reading the static
                // DornerixScanner.CombineNetList and OnLineDevIPs.
                Thread.Sleep(50);
                foreach (var item in DornerixScanner.CombineNetList)
                {
                    // Entries whose action, station id and device type are all zero are skipped.
                    if (item.action == 0 && item.stationId == 0 && item.deviceType == 0)
                       continue;
                    // A device counts as online when its IP appears in
                    // DornerixScanner.OnLineDevIPs.
                    OnlineStatus onlineStatus = DornerixScanner.OnLineDevIPs.Contains(item.ipAddr) ? OnlineStatus.在线 : OnlineStatus.离线;
                    CombineNetWorkMode combMode = (CombineNetWorkMode)item.action;
                    // Station id 0 maps to station type 0 and any other id maps to 1; for example,
                    // id 3 gives 1.
                    CombineNetStationType sttype =(CombineNetStationType)(item.stationId == 0 ? 0:1);
                    // These are plain numeric enum casts, so an out-of-range number becomes an
                    // unnamed enum value rather than an error.
                    DeviceType devtype = (DeviceType)item.deviceType;
                    view.Dispatcher.Invoke(() =>
                    {
                        CombineNetList.Add(new CombineNetWorkDevViewModel()
                        {
                            GroupName = item.groupName,
                            StationID = item.stationId,
                            IP = item.ipAddr,
                            CombMode = combMode,
                            StationType = sttype,
                            DevType = devtype,
                            ReadNum = item.readNum,
                            OnlineStatus=onlineStatus
                        });
                    });
                }
            });
            // The delegate runs through the loading window. ProgressValue is set to 100 after it
            // returns.
            sub.NonParmAndNonReturnMethod(d);
            ProgressValue = 100;
        }
        /// <summary>
        /// 连接
        /// </summary>
        void connect()
        {
            // Progress moves through 0, 20 and 100 within this method. The log records the method
            // name, taken by reflection, and the device.
            ProgressValue = 0;
            string method = MethodBase.GetCurrentMethod().Name;
            SingleTemplate<NLogHelper>.Instance.Info(string.Format("执行{0}设备{1}", method, currentItem));
            // IniConnect runs before the image size is read, and the size is adopted only if both
            // dimensions are positive. Otherwise Height and Width keep their previous values.
            scanner.IniConnect(currentItem.Device);
           
            if (scanner.ImageWidth>0 && scanner.ImageHeight>0)
            {
                Height = scanner.ImageHeight;
                Width = scanner.ImageWidth;
            }
            scanner.Connect();
            ProgressValue = 20;
            // The item's flag mirrors the scanner state after Connect, so a failed attempt leaves
            // it false.
            currentItem.IsConnected = IsConnected;
            string isConnected = IsConnected ? "成功" : "失败";
            SingleTemplate<NLogHelper>.Instance.Info(string.Format("{0}设备{1}结果:{2}", method, currentItem, isConnected));
            ProgressValue = 100;
        }
        /// <summary>
        /// 重新获取设备信息以适配本机
        /// </summary>
        bool RequestDevinfo()
        {
            // Success means SRDVICE returned 0 with the 5000 argument. Without a connection
            // nothing is sent and the result is false.
            return (scanner.IsConnect) ? (scanner.SendCMD("SRDVICE", 5000) == 0) : (false);
        }
        /// <summary>
        /// 断开连接
        /// </summary>
        public RelayCommand<object> CMDDisconnect { get; }

        bool CanDisconnect(object obj)
        {
            bool inSel = obj != null && ((obj as MainViewModel).SelectViewItem?.Header) is DeviceInfoModel; //说明是在Item区进行连接的
            // A heartbeat failure alone enables disconnect and bypasses every other check.
            // Otherwise the device must be connected, selected in the device area and not
            // autofocusing or tuning.
            return isHeartFail || (currentItem != null && currentItem.IsConnected
                && currentItem != null && currentItem.Device.Ip != null
                && inSel
                && !scanner.IsOnAutoFocus
                && !scanner.IsOnAutoTuning);

        }
        /// <summary>
        /// 断开连接
        /// </summary>
        /// <param name="obj"></param>
        public void Disconnect(object obj)
        {
            // A running preview is stopped before disconnecting. If the button shows the pause
            // tooltip, it both raises Click and executes its bound command; otherwise
            // CMDStopPreview is run with the button.
            if (scanner.IsOnPreview)
            {
                //按钮是播放状态
                if (view.btnPlayPause.ToolTip.ToString() == Application.Current.Resources["toolbarPauseTip"].ToString())
                {
                    view.btnPlayPause.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    view.btnPlayPause.Command.Execute(view.btnPlayPause.CommandParameter);
                }
                else
                {
                    //按钮是停止预览的状态
                    CMDStopPreview.Execute(view.btnPlayPause);
                }
            }
            scanner.Disconnect();
            // The scanner is disconnected even when no item is selected, but then the item flag,
            // display, keyLearning signal and ROI are left as they were.
            if (currentItem == null) return;
            currentItem.IsConnected = IsConnected;
            view.ImageDisplay.EndDraw();
            // keyLearning is signalled and the current ROI is cleared after the link is closed.
            scanner.keyLearning.Set();
            curRoi = null;
        }


        /// <summary>
        /// 预览设备
        /// </summary>
        public RelayCommand<object> CMDPreview
        {
            get
            {
                if (cMDPreview == null)
                {
                    cMDPreview = new RelayCommand<object>(Preview, CanPreview);
                }
                return cMDPreview;
            }
        }


        void Preview(object commandParameter)
        {
            view.ImageDisplay.NotifyCMDs();//处理CMDBrowserPrehandle 和CMDBrowserPostHandle的enable和disenable事件属性
            view.processBarPannel.Visibility = Visibility.Hidden;//ImageResult.CanvasPayGround 会给遮盖住导致标注的矩形无法正确设置位置,所以隐藏ProcessBarPannel
            var btn = commandParameter as Button;
            // The preview state is logged 100 ms after the start command.
            var ret = scanner.StartReview();
            SingleTemplate<NLogHelper>.Instance.Trace("开始预览命令返回:" + ret.ToString());
            Thread.Sleep(100);
            SingleTemplate<NLogHelper>.Instance.Trace("当前设备预览状态:" + scanner.IsOnPreview.ToString());
            // Only a return of 0 switches the button to the stop command, pause style and pause
            // tooltip. Otherwise it stays in the play state.
            if (ret == 0)
            {
                btn.SetValue(Button.CommandProperty, CMDStopPreview);
                btn.SetValue(Button.StyleProperty, view.Resources["buttonPause"]);
                btn.ToolTip = Application.Current.Resources["toolbarPauseTip"].ToString();

            }
            // NotifyCMDs runs once immediately and again 500 ms later, from a background task
            // through the dispatcher, so the image commands are refreshed after preview starts.
            Task.Run(() =>
            {
                Thread.Sleep(500);
                view.Dispatcher.Invoke(() =>
                {
                    view.ImageDisplay.NotifyCMDs();//处理/设置CMDBrowserPrehandle 和CMDBrowserPostHandle的enable和disenable事件属性
                });
            });
        }


        bool CanPreview(object obj)
        {
            // Preview needs a connection and a scanner that is not already previewing,
            // autofocusing, tuning, stopping tuning or testing.
            return IsConnected
                && currentItem != null && currentItem.Device.Ip != null
                && !scanner.IsOnPreview
                && !scanner.IsOnAutoFocus
                && !scanner.IsOnAutoTuning
                && !scanner.IsOnStopAutoTuning
                && !scanner.IsOnTest;
        }
        /// <summary>
        /// 读码
        /// </summary>
        public RelayCommand<object> CMDReader
        {
            get
            {
                if (cMDReader == null)
                {
                    cMDReader = new RelayCommand<object>(Read, CanRead);
                }
                return cMDReader;
            }
        }
        /// <summary>
        /// 读一次条码
        /// </summary>
        /// <param name="commandParameter"></param>
        void Read(object commandParameter)
        {
            SetUIConfig(false);

        }

        bool CanRead(object obj)
        {
            // Reading only needs a connection and a device IP, so Connect can run it right after
            // connecting.
            return IsConnected
                && currentItem != null && currentItem.Device.Ip != null;

        }

        /// <summary>
        /// 停止预览
        /// </summary>
        public RelayCommand<object> CMDStopPreview
        {
            get
            {
                if (cMDStopPreview == null)
                {
                    cMDStopPreview = new RelayCommand<object>(StopPreview, CanStopPreview);
                }
                return cMDStopPreview;
            }
        }

        void StopPreview(object commandParameter)
        {
            var btn = commandParameter as Button;
            // The stop result and the preview state 100 ms later are both logged.
            var ret = scanner.StopReview();
            SingleTemplate<NLogHelper>.Instance.Info("停止预览命令返回:" + ret.ToString());
            Thread.Sleep(100);
            SingleTemplate<NLogHelper>.Instance.Info("当前设备预览状态:" + scanner.IsOnPreview.ToString());
            //发送成功或者心跳出错的情况下
            if ((isHeartFail || ret == 0))
            {
                btn.SetValue(Button.CommandProperty, CMDPreview);
                btn.SetValue(Button.StyleProperty, view.Resources["buttonPlay"]);
                btn.ToolTip = Application.Current.Resources["toolbarPlayTip"].ToString();
            }
            else
            {
                btn.SetValue(Button.CommandProperty, CMDPreview);
                btn.SetValue(Button.StyleProperty, view.Resources["buttonPlay"]);
                btn.ToolTip = Application.Current.Resources["toolbarPlayTip"].ToString();
            }
            // A full garbage collection is forced after preview stops.
            GC.Collect();
        }
        bool CanStopPreview(object obj)
        {
            // A heartbeat failure enables stopping on its own, so the preview button can be reset
            // even when the normal checks fail.
            return isHeartFail || (IsConnected
                && currentItem != null && currentItem.Device.Ip != null
                && !scanner.IsOnAutoFocus
                && !scanner.IsOnAutoTuning
                && !scanner.IsOnStopAutoTuning
                && !scanner.IsOnTest);

        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public RelayCommand CMDDataGridClear
        {
            get
            {
                if (cMDDataGridClear == null)
                {
                    // Clearing empties codeCollection and resets dataindex to 0. The command is
                    // enabled only while the collection has entries.
                    cMDDataGridClear = new RelayCommand(() =>
                    {
                        codeCollection.Clear();
                        dataindex = 0;
                    }, () =>
                    {
                        return codeCollection != null && codeCollection.Count > 0;
                    });
                }
                return cMDDataGridClear;
            }
        }

        /// <summary>
        /// 执行自动聚焦命令
        /// </summary>
        public RelayCommand<object> CMDAutoFocus
        {
            get
            {
                if (cMDAutoFocus == null)
                {
                    cMDAutoFocus = new RelayCommand<object>(AutoFocus, CanAutoFocus);
                }
                return cMDAutoFocus;
            }
        }

        bool CanAutoFocus(object obj)
        {
            // These are the same gates as CanPreview except IsOnPreview, so autofocus may start
            // while preview is running.
            return IsConnected
                && currentItem != null && currentItem.Device.Ip != null
                && !scanner.IsOnAutoFocus
                && !scanner.IsOnAutoTuning
                && !scanner.IsOnStopAutoTuning
                && !scanner.IsOnTest;


        }
    }
}
