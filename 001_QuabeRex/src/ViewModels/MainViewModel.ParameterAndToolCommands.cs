/*
 * Command handlers of the main view model that turn user actions in the scanner settings window
 * into edits of the bound parameter objects and into commands sent over the shared scanner
 * connection. Each command is created on first read of its property and the same instance is
 * returned afterwards. Most handlers open a modal dialog owned by the main view, wait for it to
 * close, then copy its result back into the model. The rate and time tests reuse one button:
 * starting a test switches its command to CMDStopTest, the chart dialog receives results only
 * while it is open, and closing it stops the test and restores the start command. Configuration is
 * saved to and loaded from .djpc files as plaintext XML or encrypted JSON, chosen by
 * StaticResource.IsPlaintext on both sides, or applied from a QR code image.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using Newtonsoft.Json;
using Dornerix.Common;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.UserControls;
using QuabeRex.Views;

namespace QuabeRex.ViewModels
{
    partial class MainViewModel : ObservableObject
    {
        #region 代码设置

        /// <summary>
        /// Opens the detail settings dialog for the code type of a LibParama row and writes the
        /// edited values back into it. The type's entry in StaticResource.BarCodeType decides
        /// whether there is anything to edit: a missing key, a null entry, "OCR" and "All" all
        /// return without a dialog.
        /// </summary>
        private void SetCodeParam(object obj)
        {
            if (!StaticResource.BarCodeType.ContainsKey((obj as LibParama).CodeType))
            {
                return;
            }

            if (StaticResource.BarCodeType[(obj as LibParama).CodeType] == null)
            {
                return;
            }

            if (StaticResource.BarCodeType[(obj as LibParama).CodeType]=="OCR")
            {
                return;
            }
            if (StaticResource.BarCodeType[(obj as LibParama).CodeType] != "All")
            {
                ucCodeParamsControl uc = new ucCodeParamsControl((obj as LibParama).CodeType,
                    (obj as LibParama).CodeTypeParams);
                Window detailSwttingWindow = new Window()
                {
                    Height = 300,
                    Width = 300,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    ResizeMode = ResizeMode.NoResize
                };
                detailSwttingWindow.Title=Application.Current.Resources["tbkCodeDetailSettingText"].ToString();
                // The owner is needed for CenterOwner to place the dialog over the main window.
                detailSwttingWindow.Owner = view as Window;
                detailSwttingWindow.Content = uc;
                // The dialog's result is not inspected, so the values in the control are read back
                // however the dialog is closed.
                detailSwttingWindow.ShowDialog();
                LibParama lp = obj as LibParama;
                // The type is set on the parameter object before the UI values are copied into it,
                // and StrcodeParams is rebuilt last so the string form matches both.
                lp.CodeTypeParams.setCodeType((obj as LibParama).CodeType);
                (uc.DataContext as ucCodeParamsViewModel).GetCodeParamsFormUI(lp.CodeTypeParams);
                lp.StrcodeParams = lp.CodeTypeParams.ToString();
            }
        }

        #endregion
        #region 条码类型
        /// <summary>
        /// 条码类型勾选事件命令
        /// </summary>
        private RelayCommand<object> cMDSetCodeType;
        /// <summary>
        /// Built on first read and cached in the field, so every binding to this property shares
        /// one command; the other command properties below follow the same pattern.
        /// </summary>
        public RelayCommand<object> CMDSetCodeType {
            get {
                if (cMDSetCodeType == null)
                {
                    cMDSetCodeType = new RelayCommand<object>(SetCodeType);
                }
                return cMDSetCodeType;
            }
        }

        /// <summary>
        /// Runs when a code type is ticked: it re-applies the row's CodeType to its CodeTypeParams
        /// and refreshes the StrcodeParams string. Any argument that is not a LibParama is ignored.
        /// </summary>
        private void SetCodeType(object obj)
        {
            LibParama lbp = obj as LibParama;
            if (lbp == null) { return; }
            lbp.CodeTypeParams.setCodeType(lbp.CodeType);
            lbp.StrcodeParams = lbp.CodeTypeParams.ToString();

        }
        #endregion

        #region 模板更改

        /// <summary>
        /// 模板更改
        /// </summary>
        private RelayCommand<ObservableCollection<object>> dataGridEditCommand;
        public ICommand DataGridEditCommand {
            get {
                if (dataGridEditCommand == null)
                {
                    dataGridEditCommand = new RelayCommand<ObservableCollection<object>>(DataGridEdit);
                }
                return dataGridEditCommand;
            }
        }
        /// <summary>
        /// Edits one parameter from the grid selection and writes it to the device. An empty
        /// selection, more than one row, or a first item that is not a GeneralParma does nothing.
        /// When the edit dialog returns true, the value is sent as "CFSAXXX|" plus the key with a
        /// 500 ms timeout; for example, key K and send value 7 give "CFSAXXX|K|7".
        /// </summary>
        private void DataGridEdit(ObservableCollection<object> objs)
        {
            if (objs == null || objs.Count == 0)
                return;
            //只允许选择一个
            GeneralParma gep = objs[0] as GeneralParma;
            if (gep == null || objs.Count > 1)
                return;
            // The dialog receives the selected row; its view model exposes both the value to
            // display and the value to send.
            GeneralParmaEditWindows gpw = new GeneralParmaEditWindows(gep);
            gpw.Owner = view as Window;
            gpw.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = gpw.ShowDialog();
            if (result == true)
            {
                string newValue = (gpw.DataContext as GeneralParmaEditViewModel).NewValue;
                string sendNewValue = (gpw.DataContext as GeneralParmaEditViewModel).SendNewValue;
                // Nothing is sent when the scanner is not connected, when the new value is empty,
                // or when it equals the current value.
                if (!(scanner.IsConnect && !string.IsNullOrEmpty(newValue)) || newValue == gep.Value)
                    return;
                // The device receives SendNewValue, while the grid keeps NewValue. The two can
                // differ, since the dialog provides both. A hex value goes out as its raw bytes.
                int ret = gep.IsHex
                    ? scanner.SendCMD("CFSAXXX|" + gep.Key, System.Text.Encoding.Latin1.GetBytes(sendNewValue), 500)
                    : scanner.SendCMD("CFSAXXX|" + gep.Key + "|" + sendNewValue, 500);
                // Only a result of 0 counts as success. Only then does the grid row take the new
                // value and SetUIConfig(false) run, so a failed send leaves the row showing the
                // old value.
                if (ret == 0)
                {
                    Console.WriteLine("DoneCFSAXXX|" + gep.Key + "|" + newValue);
                    gep.Value = newValue;
                    SetUIConfig(false);
                }
            }
        }
        #endregion
        #region 生成码图片
        private RelayCommand<object> genCodeCommand;
        public RelayCommand<object> GenCodeCommand {
            get {
                if (genCodeCommand == null)
                {
                    genCodeCommand = new RelayCommand<object>(GenCode, CanGenCode);
                }
                return genCodeCommand;
            }
        }
        /// <summary>
        /// Enabled only for a DataGrid with at least one selected row. This also means the strings
        /// built in GenCode are non-empty when their last character is removed.
        /// </summary>
        private bool CanGenCode(object obj)
        {
            return obj != null && obj is DataGrid && (obj as DataGrid).SelectedItems != null &&
                   (obj as DataGrid).SelectedItems.Count > 0;
        }

        /// <summary>
        /// Builds a settings code from the selected rows. The payload alternates key and value,
        /// separated by "|". The caption lists each row as its Description, or its Key when that is
        /// empty, followed by its value. Rows (A,1) and (B,2) give "A|1|B|2|", trimmed to
        /// "A|1|B|2", which is passed to GenCodeWindow together with the caption.
        /// </summary>
        private void GenCode(object obj)
        {
            ObservableCollection<object> objs = (obj as DataGrid).SelectedItems as ObservableCollection<object>;//没问题，dataGrid.SelectedItems默认返回ObservableCollection<object>类型
            string barCodeStr = "";
            string desStr = "";
            foreach (var o in objs)
            {
                // Each selected item is cast to GeneralParma without a check, so the grid must
                // hold only such rows.
                barCodeStr = barCodeStr + (o as GeneralParma).Key + "|" + (o as GeneralParma).Value + "|";
                if (string.IsNullOrEmpty((o as GeneralParma).Description))
                    desStr = desStr + (o as GeneralParma).Key + " :   " + (o as GeneralParma).Value + "\r\n";
                else
                    desStr = desStr + (o as GeneralParma).Description + " :   " + (o as GeneralParma).Value + "\r\n";
            }

            // Removes the separator left after the last value.
            barCodeStr = barCodeStr.Remove(barCodeStr.Length - 1, 1);
            desStr = desStr.Remove(desStr.Length - 1, 1);
            GenCodeWindow gcw = new GenCodeWindow(barCodeStr, desStr);
            gcw.Owner = view as Window;
            gcw.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            gcw.ShowDialog();
        }
        #endregion
        #region 普通功能区命令

        #region 频率测试命令
        private RelayCommand<Button> cMDRateTest;
        public RelayCommand<Button> CMDRateTest {
            get {
                if (cMDRateTest == null)
                {
                    cMDRateTest = new RelayCommand<Button>(PerformCMDRateTest,CanPerformCMDRateTest);
                }
                return cMDRateTest;
            }
        }

        /// <summary>
        /// The rate test can start only with a connected scanner and a current device that has an
        /// IP. No preview, autofocus, auto-tuning, stop-tuning or other test may be in progress.
        /// </summary>
        private bool CanPerformCMDRateTest(Button b)
        {
            return IsConnected && null != currentItem &&
                                 null != currentItem.Device.Ip && !scanner.IsOnPreview &&
                                 !scanner.IsOnAutoFocus && !scanner.IsOnAutoTuning && !scanner.IsOnStopAutoTuning && !scanner.IsOnTest;
        }

        /// <summary>
        /// Starts the rate test when StratTestF returns 0; otherwise the button is left unchanged.
        /// </summary>
        private void PerformCMDRateTest(Button b)
        {
            if (scanner.StratTestF() == 0)
            {
                // The same button becomes the stop button: its Command is set to CMDStopTest and
                // its content tracks the btnStopContent resource, so it follows resource changes.
                b.SetValue(ButtonBase.CommandProperty, CMDStopTest);
                b.SetResourceReference(ContentControl.ContentProperty, "btnStopContent");
                ChartWindow childwin = new ChartWindow
                {
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    ResizeMode = ResizeMode.NoResize
                };
                childwin.Owner = view as Window;
                // The chart's view model receives test results only while the modal chart is open.
                // Removing the handler afterwards stops the scanner from feeding, and holding on
                // to, a closed window's model.
                scanner.ReceiveTestRateResultEvent += (childwin.DataContext as ChartViewModel).AddData;
                childwin.ShowDialog();
                scanner.ReceiveTestRateResultEvent -= (childwin.DataContext as ChartViewModel).AddData;
                // CMDStopTest can execute only while a test is running, so this step is skipped if
                // the user already stopped the test from the button. Otherwise, closing the chart
                // stops the test and restores the start button.
                if (CMDStopTest.CanExecute(b))
                    CMDStopTest.Execute(b);
            }
        }
        #endregion 频率测试命令

        /// <summary>
        /// 触发时间测试按钮命令
        /// </summary>
        #region 时间测试命令

        private RelayCommand<Button> cMDTimeTest;

        public RelayCommand<Button> CMDTimeTest {
            get {
                if (cMDTimeTest == null)
                {
                    cMDTimeTest = new RelayCommand<Button>(PerformCMDTimeTest, CanPerformCMDTimeTest);
                }
                return cMDTimeTest;
            }
        }
        private bool CanPerformCMDTimeTest(Button b)
        {
            return IsConnected && null != currentItem &&
                                   null != currentItem.Device.Ip && !scanner.IsOnPreview &&
                                   !scanner.IsOnAutoFocus && !scanner.IsOnAutoTuning && !scanner.IsOnStopAutoTuning && !scanner.IsOnTest;
        }
        /// <summary>
        /// Same sequence as the rate test, started with StratTestS and shown in a ChartTimeWindow
        /// fed by the same result event.
        /// </summary>
        private void PerformCMDTimeTest(Button b)
        {
            // Only a return of 0 starts the test, as for the rate test.
            if (scanner.StratTestS() == 0)
            {
                b.SetValue(ButtonBase.CommandProperty, CMDStopTest);
                b.SetResourceReference(ContentControl.ContentProperty, "btnStopContent");
                ChartTimeWindow childwin = new ChartTimeWindow
                {
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    ResizeMode = ResizeMode.NoResize
                };
                childwin.Owner = view as Window;
                scanner.ReceiveTestRateResultEvent += (childwin.DataContext as ChartViewModel).AddData;
                childwin.ShowDialog();
                scanner.ReceiveTestRateResultEvent -= (childwin.DataContext as ChartViewModel).AddData;
                if (CMDStopTest.CanExecute(b))
                    CMDStopTest.Execute(b);
            }
        }

        #endregion 时间测试命令

        /// <summary>
        /// 停止频率/时间测试命令
        /// </summary>
        private RelayCommand<Button> cMDStopTest;
        public RelayCommand<Button> CMDStopTest {
            get {
                if (cMDStopTest == null)
                {
                    cMDStopTest = new RelayCommand<Button>(PerformCMDStopTest, CanPerformCMDStopTest);
                }
                return cMDStopTest;
            }
        }
        /// <summary>
        /// Mirrors the start conditions except that a test must be running, so a button is never
        /// enabled for both starting and stopping at once.
        /// </summary>
        private bool CanPerformCMDStopTest(Button b)
        {
            return IsConnected && null != currentItem &&
                                  null != currentItem.Device.Ip && !scanner.IsOnPreview &&
                                  !scanner.IsOnAutoFocus && !scanner.IsOnAutoTuning && !scanner.IsOnStopAutoTuning && scanner.IsOnTest;
        }
        private void PerformCMDStopTest(Button b)
        {
            // The button is switched back only when StopTest returns 0.
            if (scanner.StopTest() == 0)
            {
                // The button's Tag decides which start command to restore: text containing "rate"
                // restores the rate test, and "time" the time test. A Tag with neither keeps the
                // stop command.
                if (b.Tag.ToString().Contains("rate"))
                {
                    b.SetValue(ButtonBase.CommandProperty, CMDRateTest);
                    b.SetResourceReference(ContentControl.ContentProperty, "btnRateTestContent");
                }
                else if (b.Tag.ToString().Contains("time"))
                {
                    b.SetValue(ButtonBase.CommandProperty, CMDTimeTest);
                    b.SetResourceReference(ContentControl.ContentProperty, "btnTimeTestContent");
                }

            }
        }

        #endregion

        #region 配置命令

        /// <summary>
        /// 保存配置命令
        /// </summary>
        private RelayCommand cMDSaveConfigToPC;
        public RelayCommand CMDSaveConfigToPC {
            get {
                if (cMDSaveConfigToPC == null)
                {
                    // Saving, loading and export are enabled only while the scanner is connected
                    // and not previewing; the condition is re-read each time the command is
                    // queried.
                    cMDSaveConfigToPC = new RelayCommand(PerformCMDSaveConfigToPC, () => scanner.IsConnect && !scanner.IsOnPreview);
                }
                return cMDSaveConfigToPC;
            }
        }

        /// <summary>
        /// Saves the device configuration to a user-chosen .djpc file. SetUIConfig(false) runs
        /// first. OldDeviceConfig is then written as XML when IsPlaintext is 1, or serialized to
        /// JSON and encrypted otherwise. Any exception shows msg28 instead of msg29.
        /// </summary>
        private void PerformCMDSaveConfigToPC()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = StaticResource.GetAppResourceByKey("Dialog_desc1") + "(*.djpc)|*.djpc";
            sfd.RestoreDirectory = true;
            if (sfd.ShowDialog() == true)
            {
                try
                {
                    SetUIConfig(false);//设置Device Config配置信息
                    string path = sfd.FileName;
                    // The load command reads files using the same flag, so a file is read back
                    // only while IsPlaintext has the value it had when the file was written.
                    if (StaticResource.IsPlaintext == 1)
                    {
                        TextOperate.WriteXML<Dornerix.MiraLin.Model.DeviceConfig>(path, OldDeviceConfig);//明文写入
                    }
                    else
                    {
                        string strVal = JsonConvert.SerializeObject(OldDeviceConfig);
                        TextOperate.WriteText(path, TextOperate.EncrptStr(strVal));
                    }

                    MessageBox.Show(view as Window, StaticResource.GetAppResourceByKey("msg29"), StaticResource.GetAppResourceByKey("title_Notice"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                catch
                {
                    MessageBox.Show(view as Window, StaticResource.GetAppResourceByKey("msg28"), StaticResource.GetAppResourceByKey("title_Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }

            }
        }
        /// <summary>
        /// 将PC配置文件加载到设备
        /// </summary>
        private RelayCommand cMDLoadConfigToDevice;
        public RelayCommand CMDLoadConfigToDevice {
            get {
                if (cMDLoadConfigToDevice == null)
                {
                    cMDLoadConfigToDevice = new RelayCommand(PerformCMDLoadConfigToDevice, () => scanner.IsConnect && !scanner.IsOnPreview);
                }
                return cMDLoadConfigToDevice;
            }
        }
        /// <summary>
        /// Applies either a .djpc configuration file or a PNG holding a quick-setting QR code to
        /// the connected device. The filter offers both, and the file extension picks the path.
        /// </summary>
        private void PerformCMDLoadConfigToDevice()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            string str1 = StaticResource.GetAppResourceByKey("Dialog_desc1", "X4配置文件");
            string str2 = StaticResource.GetAppResourceByKey("Dialog_desc2", "X4快速设置码图片");

            ofd.Filter = str1 + "(*.djpc)|*.djpc|" + str2 + "(*.png)|*.png";//加载PC配置文件或者设备快速设置码
            object obj = null;
            if (ofd.ShowDialog() == true)
            {
                #region 读取快速设置码图片
                // Any file whose extension contains "png" takes the QR path and returns when done,
                // never reaching the configuration-file code below.
                if (Path.GetExtension(ofd.FileName).Contains("png"))
                {
                    try
                    {
                        Bitmap b = new Bitmap(ofd.FileName);
                        string str = GenCodeViewModel.readQRCode(b);
                        if (string.IsNullOrEmpty(str) || !str.Contains('\u0010') || !str.Contains('\u0011'))
                        {
                            MessageBox.Show(view as Window, StaticResource.GetAppResourceByKey("msg35"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }
                        string setCmd = str.TrimStart('\u0010').TrimEnd('\u0011');
                        int res = scanner.SendCMD(setCmd, 5000);
                        // A result of 0 refreshes through SetUIConfig(false) and shows msg36. Any
                        // other result shows msg34, and any exception while reading or sending
                        // shows msg37.
                        if (res == 0)
                        {
                            SetUIConfig(false);
                            MessageBox.Show(view as Window, StaticResource.GetAppResourceByKey("msg36"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show(view as Window, StaticResource.GetAppResourceByKey("msg34"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Hand);
                        }

                    }
                    catch (Exception)
                    {
                        MessageBox.Show(view as Window, StaticResource.GetAppResourceByKey("msg37"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    return;
                }
                #endregion

                #region 读取PC配置文件
                // The file is read as XML when IsPlaintext is 1; otherwise it is decrypted and
                // parsed as JSON. A null result falls through with no message.
                try
                {
                    if (StaticResource.IsPlaintext == 1) //当前是明文配置
                    {
                        obj = TextOperate.ReadXML<Dornerix.MiraLin.Model.DeviceConfig>(ofd.FileName);
                    }
                    else
                    {
                        obj = JsonConvert.DeserializeObject<Dornerix.MiraLin.Model.DeviceConfig>(TextOperate.Decrypt(TextOperate.ReadText(ofd.FileName)));
                    }

                    if (obj != null)
                    {
                        Dornerix.MiraLin.Model.DeviceConfig cfgObject = obj as Dornerix.MiraLin.Model.DeviceConfig;
                        if (cfgObject == null)
                        {
                            MessageBox.Show(view as Window, StaticResource.GetAppResourceByKey("msg38"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }
                        if (StaticResource.IsPlaintext == 1)
                        {
                            // Only configurations read as XML go through this conversion; JSON
                            // ones are used as parsed.
                            cfgObject.SetParamsSymbol(); //将1，2,3转化为true、false
                        }
                        //设置Is的默认周期

                        if(cfgObject.operatorLib.AfAeCycle < 300) {
                           cfgObject.operatorLib.AfAeCycle = 300;
                        }

                        // The adjusted configuration is passed to WriteConfigAll; exceptions
                        // thrown there are reported with msg37, the same as read errors.
                        WriteConfigAll(cfgObject, true, true);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(view as Window, StaticResource.GetAppResourceByKey("msg37"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }

                #endregion
            }
        }
        /// <summary>
        /// 导出Excel
        /// </summary>
        private RelayCommand cMDExport;
        public RelayCommand CMDExport {
            get {
                if (cMDExport == null)
                {
                    cMDExport = new RelayCommand(PerformCMDExport, () => scanner.IsConnect && !scanner.IsOnPreview);
                }
                return cMDExport;
            }
        }
        private void PerformCMDExport()
        {
        }
        #endregion

        #region 条码参数树
        private RelayCommand<CheckTreeViewModel> cMDCodeItemChanged;
        public RelayCommand<CheckTreeViewModel> CMDCodeItemChanged {
            get {
                if (cMDCodeItemChanged == null)
                {
                    cMDCodeItemChanged = new RelayCommand<CheckTreeViewModel>(PerformCMDCodeItemChanged);
                }
                return cMDCodeItemChanged;
            }
        }

        /// <summary>
        /// Filters the code parameter list by the chosen tree node, addressing rows by their
        /// position in CodeParamCollection. "0" shows all rows, "1" rows 0 to 8, "11" rows 1, 4 and
        /// 5, "12" rows 0, 2 and 3, "13" rows 6 to 8, "2" and "21" rows 11 to 13, and "3" and "31"
        /// rows 9 and 10. Any other ID leaves visibility as it was, and reordering the collection
        /// changes which rows each node shows.
        /// </summary>
        private void PerformCMDCodeItemChanged(CheckTreeViewModel treeitem)
        {
            switch (treeitem.ID)
            {
                case "0":
                    SetCodeParamVisibility(i => true);
                    break;
                case "1":
                    SetCodeParamVisibility(i => i < 9);
                    break;
                case "11":
                    SetCodeParamVisibility(i => i == 1 || i == 4 || i == 5);
                    break;
                case "12":
                    SetCodeParamVisibility(i => i == 0 || i == 2 || i == 3);
                    break;
                case "13":
                    SetCodeParamVisibility(i => i == 6 || i == 7 || i == 8);
                    break;
                case "2":
                case "21":
                    SetCodeParamVisibility(i => i == 11 || i == 12 || i == 13);
                    break;
                case "3":
                case "31":
                    SetCodeParamVisibility(i => i == 9 || i == 10);
                    break;
            }
        }

        /// <summary>
        /// Sets every row to visible or collapsed, so the previous filter never carries over. With
        /// node "12" and 14 rows, rows 0, 2 and 3 are shown and the other 11 are collapsed.
        /// </summary>
        private void SetCodeParamVisibility(Func<int, bool> isVisible)
        {
            for (int i = 0; i < CodeParamCollection.Count; i++)
            {
                CodeParamCollection[i].SelfVisibility = isVisible(i) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        #endregion

        #region 截图命令
        private RelayCommand cMDOpenImageView;
        public RelayCommand CMDOpenImageView {
            get {
                if (cMDOpenImageView == null)
                {
                    cMDOpenImageView = new RelayCommand(PerformCMDOpenImageView);
                }
                return cMDOpenImageView;
            }
        }

        /// <summary>
        /// Shows the non-modal image window, reusing it while it is loaded.
        /// </summary>
        private void PerformCMDOpenImageView()
        {
            // A closed window is no longer loaded and cannot be shown again. It is dropped, and a
            // new one is created, owned by the main view and centred on it.
            if (imageViewWindow == null || !imageViewWindow.IsLoaded)
            {
                imageViewWindow?.Close();
                imageViewWindow = null;
                GC.Collect();
                imageViewWindow = new ImageViewWindow();
                imageViewWindow.Owner = view as Window;
                imageViewWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            // Show is called only when the window is not already active.
            if (!imageViewWindow.IsActive)
            {
                imageViewWindow.Show();

            }
        }

        private RelayCommand cMDGrabImage;
        public RelayCommand CMDGrabImage {
            get {
                if (cMDGrabImage == null)
                {
                    cMDGrabImage = new RelayCommand(PerformCMDGrabImage, CanPerformCMDGrabImage);
                }
                return cMDGrabImage;
            }
        }
        /// <summary>
        /// Enabled only while a scanner exists and is connected.
        /// </summary>
        private bool CanPerformCMDGrabImage()
        {
            return scanner != null && scanner.IsConnect;
        }

        private void PerformCMDGrabImage()
        {
            // The flag is raised in both cases; the BSSHOOT command, with a 5000 ms timeout, is
            // sent only when no preview is running.
            grabImageflag = true;
            if (!scanner.IsOnPreview)
            {
                scanner.SendCMD("BSSHOOT", 5000);
            }
        }
        #endregion

        #region 工作模式
        private RelayCommand<CheckBox> cMDSelectWorkMode;
        public RelayCommand<CheckBox> CMDSelectWorkMode {
            get {
                if (cMDSelectWorkMode == null)
                {
                    cMDSelectWorkMode = new RelayCommand<CheckBox>(PerformCMDSelectWorkMode);
                }
                return cMDSelectWorkMode;
            }
        }

        /// <summary>
        /// Sets InputParams.WorkMode from the Tag of a ticked mode box, "1" to "4" giving modes 1
        /// to 4. Unticking, a null box or any other Tag leaves the mode unchanged.
        /// </summary>
        private void PerformCMDSelectWorkMode(CheckBox ob)
        {
            if (ob != null&&ob.IsChecked==true)
            {
                switch (ob.Tag.ToString())
                {
                    case "1":
                        InputParams.WorkMode = 1;
                        break;
                    case "2":
                        InputParams.WorkMode = 2;
                        break;
                    case "3":
                        InputParams.WorkMode = 3;
                        break;
                    case "4":
                        InputParams.WorkMode = 4;
                        break;
                }
            }
        }


        #endregion

        #region 辅助输出配置
        private RelayCommand<CheckBox> cMDSetAuxiliaryOutputType;
        public RelayCommand<CheckBox> CMDSetAuxiliaryOutputType {
            get {
                if (cMDSetAuxiliaryOutputType == null)
                {
                    cMDSetAuxiliaryOutputType = new RelayCommand<CheckBox>(PerformCMDSetAuxiliaryOutputType);
                }
                return cMDSetAuxiliaryOutputType;
            }
        }
        /// <summary>
        /// Treats AuxiliaryOutputType as a bit mask and each box's Tag as one bit value: ticking
        /// ORs the bit in, and unticking clears it. With the mask at 4, ticking Tag "8" gives 12,
        /// and then unticking Tag "4" leaves 8. A Tag that is not an unsigned integer makes
        /// uint.Parse throw.
        /// </summary>
        private void PerformCMDSetAuxiliaryOutputType(CheckBox cb)
        {
            if (cb.IsChecked == true)
            {
                OutputParams.AuxiliaryOutputType = OutputParams.AuxiliaryOutputType | uint.Parse(cb.Tag.ToString());
            }
            else
            {
                OutputParams.AuxiliaryOutputType = OutputParams.AuxiliaryOutputType & ~uint.Parse(cb.Tag.ToString());
            }
            // The change notice is raised for OutputParams as a whole, so bindings to its members
            // re-read the mask.
            OnPropertyChanged("OutputParams");
        }

        private RelayCommand cMDSetTransway;
        public RelayCommand CMDSetTransway {
            get {
                if (cMDSetTransway == null)
                {
                    cMDSetTransway = new RelayCommand(PerformCMDcMDSetTransway);
                }
                return cMDSetTransway;
            }
        }
        /// <summary>
        /// Replaces the whole auxiliary mask with the single bit for the selected transport, which
        /// is 1 shifted left by the Transway value: Transway 2 gives 4, and Transway 5 gives 32.
        /// Values outside 2 to 8 leave the mask unchanged.
        /// </summary>
        private void PerformCMDcMDSetTransway()
        {
            switch (OutputParams.Transway)
            {
                //串口
                case 2:OutputParams.AuxiliaryOutputType = 4;break;
                
                //蓝牙
                case 3: OutputParams.AuxiliaryOutputType = 8;break;

                //USB 虚拟串口模式
                case 4: OutputParams.AuxiliaryOutputType = 16; break;

                //USB HID-POS
                case 5: OutputParams.AuxiliaryOutputType = 32; break;

                //USB HID-KEYBOARD
                case 6: OutputParams.AuxiliaryOutputType = 64; break;

                //USB APPLE-HID
                case 7: OutputParams.AuxiliaryOutputType = 128; break;

                //USB HID-KEYBOARD-GBK
                case 8: OutputParams.AuxiliaryOutputType = 256; break;
            }
            // As in the checkbox handler, bindings are told that OutputParams changed.
            OnPropertyChanged("OutputParams");

        }
        #endregion

        #region 匹配参数设置
        //匹配参数设置 添加字符
        private RelayCommand<string> cMDCharCommand;
        public RelayCommand<string> CMDCharCommand {
            get {
                if (cMDCharCommand == null)
                {
                    cMDCharCommand = new RelayCommand<string>(AddMatchStr,CanAddMatchStr);
                }
                return cMDCharCommand;
            }
        }
        /// <summary>
        /// The match string is capped at 32 characters; the command stays enabled while its
        /// argument is null, empty or shorter than that.
        /// </summary>
        private bool CanAddMatchStr(string str)
        {
            if (string.IsNullOrEmpty(str) || str.Length < 32)
                return true;
            return false;
        }
        /// <summary>
        /// The character picker is limited to the remaining room, 32 minus the current MatchStr
        /// length, so a 20-character string leaves 12. On confirmation, the picked text is appended
        /// to MatchStr.
        /// </summary>
        private void AddMatchStr(string str)
        {
            SelectCharWindow selectCharWindow = new SelectCharWindow(32-(MatchParams.MatchStr.Length));
            bool? result = selectCharWindow.ShowDialog();
            if (result == true)
            {
                string oriStr = (selectCharWindow.DataContext as SelectCharViewModel).Originstring;
                MatchParams.MatchStr += oriStr;
            }
        }
        #endregion
        #region 数据格式化设置
        private RelayCommand cMDPreSurSetting;
        public ICommand CMDPreSurSetting {
            get {
                if (cMDPreSurSetting == null)
                {
                    cMDPreSurSetting = new RelayCommand(PerformCMDPreSurSetting);
                }
                return cMDPreSurSetting;
            }
        }
        /// <summary>
        /// Edits the data formatter prefix and suffix settings of the scanner's DeviceConfig in a
        /// modal dialog. Nothing happens without a scanner or configuration, and the settings are
        /// replaced only when the dialog returns true.
        /// </summary>
        private void PerformCMDPreSurSetting()
        {
            if (scanner != null && scanner.DeviceConfig != null)
            {
                DataFormatPreSurWindow preSurWindow = new DataFormatPreSurWindow(scanner.DeviceConfig.multiLib.dataFormatter_preSufParams)
                {
                    Owner = view as Window,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                bool? result = preSurWindow.ShowDialog();
                if (result == true)
                {
                    scanner.DeviceConfig.multiLib.dataFormatter_preSufParams = preSurWindow.GetParams();
                }
            }
        }

        private RelayCommand cMDDataEditSetting;
        public ICommand CMDDataEditSetting {
            get {
                if (cMDDataEditSetting == null)
                {
                    cMDDataEditSetting = new RelayCommand(PerformCMDDataEditSetting);
                }
                return cMDDataEditSetting;
            }
        }
        /// <summary>
        /// Same pattern for the data edit details: cancelling the dialog leaves DeviceConfig
        /// untouched.
        /// </summary>
        private void PerformCMDDataEditSetting()
        {
            if (scanner == null || scanner.DeviceConfig == null)
                return;
            DataEditDetailWindow dataEditWindow = new DataEditDetailWindow(scanner.DeviceConfig.multiLib.dataEdit_dataEditDetails);
            dataEditWindow.Owner = view as Window;
            dataEditWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = dataEditWindow.ShowDialog();
            if (result == true)
            {
                scanner.DeviceConfig.multiLib.dataEdit_dataEditDetails = dataEditWindow.GetParams();
            }
        }
        #endregion
        #region 多码规则设置
        private RelayCommand cMDMultiBarCodeRuleSetting;
        /// <summary>
        /// Created on first read with no can-execute check, so the command is always enabled.
        /// </summary>
        public ICommand CMDMultiBarCodeRuleSetting {
            get {
                if (cMDMultiBarCodeRuleSetting == null)
                {
                    cMDMultiBarCodeRuleSetting = new RelayCommand(PerformMultiBarCodeRuleSetting);
                }
                return cMDMultiBarCodeRuleSetting;
            }
        }
        #endregion
    }
}
