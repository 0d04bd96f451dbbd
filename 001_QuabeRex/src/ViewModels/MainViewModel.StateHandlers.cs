/*
 * Handlers through which the view model reacts to UI and scanner events. ROI drags become
 * percentage windows for the decoder, and barcode enable flags and a tri-state check tree are kept
 * in step in both directions. A background counter drives a progress bar that cancels auto-tuning
 * when it reaches 1000. The power-on broadcast and the connect, heartbeat and reconnect failure
 * callbacks share one recovery pattern: listen on the power UDP channel for about five seconds
 * and, if a power-on is seen, reconnect on the UI thread. The combine-network list is rebuilt from
 * DornerixScanner's static state after asking the scanner to refresh it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using CommunityToolkit.Mvvm.ComponentModel;
using QuabeRex.Models;
using QuabeRex.Resource;
using MiraLin;

namespace QuabeRex.ViewModels
{
    internal partial class MainViewModel : ObservableObject
    {
        /// <summary>
        /// Bindable flag; SetProperty stores the value and raises PropertyChanged only when it
        /// differs from isLabel.
        /// </summary>
        public bool IsLabel
        {
            get { return isLabel; }
            set { SetProperty(ref isLabel, value); }
        }

        /// <summary>
        /// Turns a rectangle in image pixels into the decoder window, given as whole percentages 0
        /// to 100 of Width and Height. Each coordinate is first clamped into [0, Width] or [0,
        /// Height], then divided, scaled by 100 and rounded to a byte. Example with Width 640: x1 =
        /// -10 and x2 = 700 clamp to 0 and 640, giving left 0 and right 100.
        /// </summary>
        private void MainViewModel_CbOnROIChanged(double x1, double y1, double x2, double y2, bool realtime)
        {
            ROIParams newRoi = new ROIParams();
            x1 = (x1 > 0) ? x1 : 0;
            x2 = (x2 > 0) ? x2 : 0;
            y1 = (y1 > 0) ? y1 : 0;
            y2 = (y2 > 0) ? y2 : 0;
            x1 = (x1 < Width) ? x1 : Width;
            x2 = (x2 < Width) ? x2 : Width;
            y1 = (y1 < Height) ? y1 : Height;
            y2 = (y2 < Height) ? y2 : Height;

            // The inner (x1 > 0) tests and the outer ternaries repeat the clamps above, so left
            // and top end up as round(x1/Width*100) and round(y1/Height*100); right and bottom are
            // capped at 100.
            newRoi.DECODER_PARAM_windowLeft = (Convert.ToByte(Math.Round((((x1 > 0) ? x1 : 0) / Width * 100))) > 0) ? Convert.ToByte(Math.Round(x1 / Width * 100)) : (byte)0;
            newRoi.DECODER_PARAM_windowTop = (Convert.ToByte(Math.Round((((y1 > 0) ? y1 : 0) / Height) * 100)) > 0) ? Convert.ToByte(Math.Round((y1 / Height) * 100)) : (byte)0;
            newRoi.DECODER_PARAM_windowRight = Convert.ToByte(Math.Round((x2 / Width) * 100)) < 100 ? Convert.ToByte(Math.Round((x2 / Width) * 100)) : (byte)100;
            newRoi.DECODER_PARAM_windowBottom = Convert.ToByte(Math.Round((y2 / Height) * 100)) < 100 ? Convert.ToByte(Math.Round((y2 / Height) * 100)) : (byte)100;
            // Keeps the window at least one percent wide. When left and right round to the same
            // value, left moves down, or right moves up if left is already 0. Example with Width
            // 640, x1 320 and x2 322: both round to 50, so left becomes 49.
            if (newRoi.DECODER_PARAM_windowLeft == newRoi.DECODER_PARAM_windowRight)
            {
                if (newRoi.DECODER_PARAM_windowLeft > 0)
                    newRoi.DECODER_PARAM_windowLeft--;
                else
                    newRoi.DECODER_PARAM_windowRight++;
            }
            // Same one-percent minimum for the top and bottom edges.
            if (newRoi.DECODER_PARAM_windowTop == newRoi.DECODER_PARAM_windowBottom)
            {
                if (newRoi.DECODER_PARAM_windowTop > 0)
                    newRoi.DECODER_PARAM_windowTop--;
                else
                    newRoi.DECODER_PARAM_windowBottom++;
            }
            // A non-realtime change is only stored in curRoi, replaced when Equals reports a
            // difference, and is not sent. A realtime change is stored and pushed at once through
            // SendROI(true).
            if (realtime == false)
            {
                if (!newRoi.Equals(curRoi))
                    curRoi = newRoi;
            }
            else
            {
                curRoi = newRoi;
                SendROI(true);
            }
        }

        /// <summary>
        /// 命令的执行条件检测
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            // Makes the commands re-query CanExecute so bound buttons refresh, and raises
            // IsEnableOnLearn for the same reason. The first two commands are called without ?.
            // and so must already exist when this runs; the others are skipped while null.
            // OnUpdataDone calls this directly with null arguments, which the body never reads.
            CMDRefreshCommunicationInterfaceDevices.NotifyCanExecuteChanged();
            CMDUpdataTreeViewItem.NotifyCanExecuteChanged();
            CMDConnect?.NotifyCanExecuteChanged();
            CMDDisconnect?.NotifyCanExecuteChanged();
            CMDPreview?.NotifyCanExecuteChanged();
            CMDStopPreview?.NotifyCanExecuteChanged();
            CMDDataGridClear?.NotifyCanExecuteChanged();
            CMDReader?.NotifyCanExecuteChanged();
            CMDWriteConfig?.NotifyCanExecuteChanged();
            CMDAutoFocus?.NotifyCanExecuteChanged();
            CMDReadConfig?.NotifyCanExecuteChanged();
            CMDModifyIP?.NotifyCanExecuteChanged();
            GenCodeCommand?.NotifyCanExecuteChanged();
            CMDAutoTune?.NotifyCanExecuteChanged();
            CMDCancelAutoTune?.NotifyCanExecuteChanged();
            CMDRateTest?.NotifyCanExecuteChanged();
            CMDStopTest?.NotifyCanExecuteChanged();
            CMDTimeTest?.NotifyCanExecuteChanged();
            CMDAddDevice?.NotifyCanExecuteChanged();
            CMDSaveConfigToPC?.NotifyCanExecuteChanged();
            CMDLoadConfigToDevice?.NotifyCanExecuteChanged();
            CMDExport?.NotifyCanExecuteChanged();
            CMDGrabImage?.NotifyCanExecuteChanged();
            CMDDeleteDevice?.NotifyCanExecuteChanged();
            CMDOpenTerminal?.NotifyCanExecuteChanged();
            CMDCharCommand?.NotifyCanExecuteChanged();
            //为自动采集通知改变
            OnPropertyChanged("IsEnableOnLearn");
        }

        /// <summary>
        /// Recomputes one tri-state node of CodeTree after a barcode type's enable flag changes.
        /// The node is true when every CodeParamCollection entry in that type's group is enabled,
        /// null (indeterminate) when only some are, and false when none are. The index groups are
        /// {1,4,5}, {0,2,3}, {6,7,8}, {11,12} and {9,10}, the same sets EndNode_CBCheckState writes
        /// for node IDs 11, 12, 13, 21 and 31. Type names not listed leave the tree untouched.
        /// </summary>
        private void Vm_CbEnableChanged(string cdtype, bool st)
        {
            switch (cdtype)
            {

                case "Code39":
                case "Code128":
                case "GS1-128":
                    if (CodeParamCollection[1].IsEnable && CodeParamCollection[4].IsEnable && CodeParamCollection[5].IsEnable)
                        CodeTree[0].ChildrenView[0].ChildrenView[0].ViewChecked = true;
                    else if (CodeParamCollection[1].IsEnable || CodeParamCollection[4].IsEnable || CodeParamCollection[5].IsEnable)
                        CodeTree[0].ChildrenView[0].ChildrenView[0].ViewChecked = null;
                    else
                        CodeTree[0].ChildrenView[0].ChildrenView[0].ViewChecked = false;
                    break;
                case "Codabar":
                case "ITF25":
                case "Code93":

                    if (CodeParamCollection[0].IsEnable && CodeParamCollection[2].IsEnable && CodeParamCollection[3].IsEnable)
                        CodeTree[0].ChildrenView[0].ChildrenView[1].ViewChecked = true;
                    else if (CodeParamCollection[0].IsEnable || CodeParamCollection[2].IsEnable || CodeParamCollection[3].IsEnable)
                        CodeTree[0].ChildrenView[0].ChildrenView[1].ViewChecked = null;
                    else
                        CodeTree[0].ChildrenView[0].ChildrenView[1].ViewChecked = false;
                    break;
                case "UPC-A":
                case "EAN/JAN-13":
                case "EAN/JAN-8":
                    if (CodeParamCollection[6].IsEnable && CodeParamCollection[7].IsEnable && CodeParamCollection[8].IsEnable)
                        CodeTree[0].ChildrenView[0].ChildrenView[2].ViewChecked = true;
                    else if (CodeParamCollection[6].IsEnable || CodeParamCollection[7].IsEnable || CodeParamCollection[8].IsEnable)
                        CodeTree[0].ChildrenView[0].ChildrenView[2].ViewChecked = null;
                    else
                        CodeTree[0].ChildrenView[0].ChildrenView[2].ViewChecked = false;
                    break;
                case "QR code":
                case "Data Matrix":
                    if (CodeParamCollection[11].IsEnable && CodeParamCollection[12].IsEnable)
                        CodeTree[0].ChildrenView[1].ChildrenView[0].ViewChecked = true;
                    else if (CodeParamCollection[11].IsEnable || CodeParamCollection[12].IsEnable)
                        CodeTree[0].ChildrenView[1].ChildrenView[0].ViewChecked = null;
                    else
                        CodeTree[0].ChildrenView[1].ChildrenView[0].ViewChecked = false;
                    break;
                case "PDF417":
                case "MicroPDF417":
                    if (CodeParamCollection[9].IsEnable && CodeParamCollection[10].IsEnable)
                        CodeTree[0].ChildrenView[2].ChildrenView[0].ViewChecked = true;
                    else if (CodeParamCollection[9].IsEnable || CodeParamCollection[10].IsEnable)
                        CodeTree[0].ChildrenView[2].ChildrenView[0].ViewChecked = null;
                    else
                        CodeTree[0].ChildrenView[2].ChildrenView[0].ViewChecked = false;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Works in the reverse direction: a checked tree node sets the enable flags of its barcode
        /// entries. Only ViewChecked == true enables; false and null both disable. Node "0" covers
        /// the whole collection, "1" covers indices 0 to 8, "2"/"21" covers entries 11 and 12, and
        /// "3"/"31" covers entries 9 and 10. Any other ID does nothing.
        /// </summary>
        void EndNode_CBCheckState(CheckTreeViewModel obj)
        {
            switch (obj.ID)
            {
                case "0":
                    for (int i = 0; i < this.CodeParamCollection.Count; i++)
                    {
                        CodeParamCollection[i].IsEnable = (obj.ViewChecked == true) ? true : false;
                    }
                    break;
                case "1":
                    for (int i = 0; i < this.CodeParamCollection.Count; i++)
                    {
                        // The i < 9 test limits node "1" to the first nine entries, exactly the
                        // ones split among nodes 11, 12 and 13.
                        if (i < 9) CodeParamCollection[i].IsEnable = (obj.ViewChecked == true) ? true : false;
                    }
                    break;
                case "11":
                    CodeParamCollection[1].IsEnable = CodeParamCollection[4].IsEnable = CodeParamCollection[5].IsEnable = (obj.ViewChecked == true) ? true : false;
                    break;
                case "12":
                    CodeParamCollection[0].IsEnable = CodeParamCollection[2].IsEnable = CodeParamCollection[3].IsEnable = (obj.ViewChecked == true) ? true : false;
                    break;
                case "13":
                    CodeParamCollection[6].IsEnable = CodeParamCollection[7].IsEnable = CodeParamCollection[8].IsEnable = (obj.ViewChecked == true) ? true : false;
                    break;
                case "2":
                case "21":
                    CodeParamCollection[11].IsEnable = CodeParamCollection[12].IsEnable = (obj.ViewChecked == true) ? true : false;
                    break;
                case "3":
                case "31":
                    CodeParamCollection[9].IsEnable = CodeParamCollection[10].IsEnable = (obj.ViewChecked == true) ? true : false;
                    break;
                default: break;
            }
        }
        /// <summary>
        /// 进度到达1000时调用
        /// </summary>
        private void WaitTimeOver() {
            /*自动聚焦单独处理*/
            if (scanner.IsOnAutoTuning) {
                // Runs when ProgressStep reaches 1000 and acts only during auto-tuning. It runs
                // the cancel command with the auto-tune button as parameter, after CanExecute with
                // that same parameter allows it; otherwise reaching 1000 just ends the counter.
                if (CMDCancelAutoTune.CanExecute(view.btnAutoTune))
                    CMDCancelAutoTune.Execute(view.btnAutoTune);
            }
        }
        public int ProgressStep
        {
            get
            {
                return progressStep;
            }
            set
            {
                // The setter raises the change and then tests for 1000 on whatever thread assigns
                // it. When the StartScrollBar counter gets there, WaitTimeOver therefore runs on
                // that background task. Only an exact 1000 triggers it.
                progressStep = value;
                OnPropertyChanged("ProgressStep");
                if (progressStep == 1000) WaitTimeOver();
            }
        }
        /// <summary>
        /// 启动回退线程
        /// </summary>
        public void StartScrollBar()
        {
            // Shows the progress panel and counts ProgressStep from 0 to 1000 on a background
            // task, sleeping StaticResource.MaxLearningTime between steps. If that value is 30 ms,
            // the bar fills in about 30 seconds.
            view.processBarPannel.Visibility = Visibility.Visible;
            ProgressStep = 0;
            // Each start replaces the field with a fresh token source, which OnUpdataDone cancels
            // to stop the counter. Passing the token to StartNew also keeps the task from starting
            // if cancellation comes before it is scheduled.
            cancellationTokenSource = new CancellationTokenSource();
            Task.Factory.StartNew(() =>
            {
                while (ProgressStep < 1000)
                {
                    try
                    {
                        // Cancellation leaves ProgressStep where it stopped, so WaitTimeOver is
                        // not reached; any other exception resets the counter to 0.
                        cancellationTokenSource.Token.ThrowIfCancellationRequested();
                        ProgressStep++;
                        Thread.Sleep(StaticResource.MaxLearningTime);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                    catch (Exception)
                    {
                        ProgressStep = 0;
                        break;
                    }
                }
            }, cancellationTokenSource.Token);
        }


        #region scanner委托函数
        #region 设备链接状态相关
        //UDP广播收到电源报文
        private void OnPowerOnReceived()
        {
            // Marks the heartbeat as failed, clicks the play/pause button through a raised Click
            // event, stops preview and disconnects. A background task then waits for a power-on.
            isHeartFail = true;
            view.btnPlayPause.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            CMDStopPreview.Execute(view.btnPlayPause);
            CMDDisconnect.Execute(this);
            // Polls IsPowerOn every 100 ms while i <= 50, so it makes at most 51 sleeps, about 5.1
            // s, and prints the number of sleeps taken. If a power-on was seen, connect runs on
            // the UI thread only when not already connected, and IsPowerOn is cleared for the next
            // wait. DeiniPowerUDP runs in either case.
            Task.Run(() => {
                scanner.IniPowerUDP();
                int i = 0;
                while (!scanner.IsPowerOn && i <= 50)
                {
                    Thread.Sleep(100);
                    i++;
                }
                Console.WriteLine(i);
                if (scanner.IsPowerOn)
                {
                    view.Dispatcher.Invoke(new Action(() => {
                        if (!scanner.IsConnect)
                        {
                            CMDConnect.Execute(this);
                        }
                        scanner.IsPowerOn = false;
                    }));
                }
                scanner.DeiniPowerUDP();
            });
        }
        //连接设备失败
        private void OnConnectFail()
        {
            // Runs the same power-on wait as OnPowerOnReceived, but directly on the calling
            // thread, blocking it for up to about 5.1 s, and without disconnecting first.
            scanner.IniPowerUDP();
            int i = 0;
            while (!scanner.IsPowerOn && i <= 50)
            {
                Thread.Sleep(100);
                i++;
            }
            Console.WriteLine(i);
            if (scanner.IsPowerOn)
            {
                view.Dispatcher.Invoke(new Action(() => {
                    if (!scanner.IsConnect)
                    {
                        CMDConnect.Execute(this);
                    }
                    scanner.IsPowerOn = false;
                }));
            }
            scanner.DeiniPowerUDP();
        }
        //心跳包失败
        private void OnHeartBeatFail()
        {
            // Same recovery as OnPowerOnReceived without touching the preview: flag the heartbeat
            // failure, disconnect, then wait for a power-on in the background.
            isHeartFail = true;
            CMDDisconnect.Execute(this);
            Task.Run(() => {
                scanner.IniPowerUDP();
                int i = 0;
                while (!scanner.IsPowerOn && i <= 50)
                {
                    Thread.Sleep(100);
                    i++;
                }
                Console.WriteLine(i);
                if (scanner.IsPowerOn)
                {
                    view.Dispatcher.Invoke(new Action(() => {
                        if (!scanner.IsConnect)
                        {
                            CMDConnect.Execute(this);
                        }
                        scanner.IsPowerOn = false;
                    }));
                }
                scanner.DeiniPowerUDP();
            });
        }
        //重连设备失败
        private void OnReConnectFail()
        {
            // Same blocking wait on the calling thread as OnConnectFail.
            scanner.IniPowerUDP();
            int i = 0;
            while (!scanner.IsPowerOn && i <= 50)
            {
                Thread.Sleep(100);
                i++;
            }
            Console.WriteLine(i);
            if (scanner.IsPowerOn)
            {
                view.Dispatcher.Invoke(new Action(() => {
                    if (!scanner.IsConnect)
                    {
                        CMDConnect.Execute(this);
                    }
                    scanner.IsPowerOn = false;
                }));
            }
            scanner.DeiniPowerUDP();
        }
        #endregion

        #region 升级状态更新及通用
        //升级完成
        private void OnUpdataDone()
        {
            // After an update finishes, refreshes command states, resets auto-tune and stops any
            // running progress counter. The ?. skips the cancel while no token source exists yet.
            CommandManager_RequerySuggested(null, null); 
            ResetAutoTune();
            cancellationTokenSource?.Cancel();
        }
        //初始化失败
        private void OnInitFail(DeviceInfoModel x)
        {
            DevicesList.Remove(x);
        }
        //图像重绘完成
        private void OnLoadFinished()
        {
            view.ImageDisplay.EndDraw();
        }
        //组合网模式/备机模式列表更新
        private void OnCombineNetListChanged()
        {
            // The clear is marshalled to the UI thread and waited on, so the list is empty before
            // the rebuild below adds anything.
            view.Dispatcher.Invoke(new Action(() => {
                CombineNetList.Clear();
            }));
            scanner.UpdataOnlineState(50, null);
            scanner.UpdataCombnetDevs(50, null);
            // A fixed 50 ms pause comes between the two update requests and the read of
            // DornerixScanner.CombineNetList.
            Thread.Sleep(50);
            // Skips entries whose action, stationId and deviceType are all 0. An entry counts as
            // online when its IP is in DornerixScanner.OnLineDevIPs. Station type is 0 for station
            // ID 0 and 1 for any other ID, while action and deviceType are cast straight to their
            // enums.
            foreach(var item in DornerixScanner.CombineNetList)
            {
                CombineNetWorkMode combMode; CombineNetStationType sttype; Dornerix.MiraLin.Model.DeviceType devtype; Dornerix.MiraLin.Model.OnlineStatus onlineStatus;
                if (item.action == 0 && item.stationId == 0 && item.deviceType == 0)
                {
                    continue;
                }
                onlineStatus = DornerixScanner.OnLineDevIPs.Contains(item.ipAddr) ? Dornerix.MiraLin.Model.OnlineStatus.在线 : Dornerix.MiraLin.Model.OnlineStatus.离线;
                combMode = (CombineNetWorkMode)item.action;
                sttype = (CombineNetStationType)(item.stationId == 0? 0: 1);
                devtype = (Dornerix.MiraLin.Model.DeviceType)item.deviceType;
                // Each view model is added through a synchronous Invoke, so entries appear in the
                // same order as in DornerixScanner.CombineNetList.
                view.Dispatcher.Invoke(new Action(() => {
                    CombineNetList.Add(new CombineNetWorkDevViewModel() { GroupName = item.groupName, StationID = item.stationId, IP = item.ipAddr, CombMode = combMode, StationType = sttype, DevType = devtype, ReadNum = item.readNum, OnlineStatus = onlineStatus });
                }));
            }
        }
        //清空组合网模式 / 备机模式列表
        private void OnClearCombineNetList()
        {
            // Clears CombineNetList on the calling thread, without the dispatcher hop that
            // OnCombineNetListChanged uses.
            CombineNetList.Clear();
        }
        #endregion

        #endregion
    }
}
