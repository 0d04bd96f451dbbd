/*
 * Reads a scanner's device configuration into the main window's parameter view models, and turns
 * the decode settings in the UI back into that configuration. SetUIConfig first passes version and
 * type details to the scanner and asks it for its configuration. It then waits up to about two
 * seconds for DeviceConfig to appear, loads each parameter group from it in turn and stores a deep
 * copy as OldDeviceConfig. SetDecodeParams and GetDecodeParams map the defaultLib CODE_INFO fields
 * to and from the 13 entries of CodeParamCollection by fixed index, packing the QR and Data Matrix
 * inverse and mirror flags into bit fields. The other methods wire enable-changed events, build
 * the code-type check tree and reconnect the device after an IP change.
 */
using HalconDotNet;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Dornerix.MiraLin.Model;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.UserControls;
using QuabeRex.Views;
using MiraLin;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using MessageBoxButton = System.Windows.MessageBoxButton;

namespace QuabeRex.ViewModels
{
    partial class MainViewModel : ObservableObject
    {
        /// <summary>
        /// 设置UI的界面
        /// </summary>
        void SetUIConfig(bool showMesBox = false)
        {
            // The progress bar starts at 0, moves to 50 once GetConfig succeeds and reaches 100
            // only after every group has loaded. If the request fails it stays at 0, and if the
            // wait times out it stays at 50.
            ProgressValue = 0;
            // Each of these four assignments has its own null check, and all of them happen before
            // GetConfig is called. When scanner is null they are skipped and the warning below is
            // shown.
            if (scanner != null)
                scanner.SoftVer = currentItem.SoftwareVersion;
            if (scanner != null)
                scanner.SysVer = currentItem.SystemVersion;
            if (scanner != null)
                scanner.DevType = (int)currentItem.Type;
            if (scanner != null)
                scanner.ParamsVerCtrl = StaticResource.ParamsVerionControl;
            //获取设备配置
            if (scanner == null || scanner.GetConfig() != 0)
            {
                // This path covers both a null scanner and a nonzero return code from GetConfig.
                // No view model is touched, so the UI keeps whatever values it already had.
                System.Windows.MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg9"), StaticResource.GetAppResourceByKey("title_GetParameters"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                // GetConfig succeeded, but DeviceConfig may still be null at this point, so the
                // loop below polls for it.
                ProgressValue = 50;
                // The wait uses a post-incremented counter, giving at most 40 sleeps of 50 ms,
                // about two seconds. If the config is already set, the condition short-circuits
                // and round stays 0. On timeout the last failed check leaves round at 41.
                int round = 0;
                while ((scanner == null || scanner.DeviceConfig == null) && round++ < 40)
                {
                    // Thread.Sleep blocks whichever thread called SetUIConfig for the whole wait.
                    Thread.Sleep(50);
                }
                // Prints how many polls the wait took: 0 when the config was ready at once, 41 on
                // a timeout.
                System.Console.WriteLine("Round:" + round);
                //根据配置更新设置到UI上
                if (scanner == null || scanner.DeviceConfig == null)
                    System.Windows.MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg9"), StaticResource.GetAppResourceByKey("title_GetParameters"), MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                {
                    // 界面上部的基础参数
                    KeyValues = GeneralParma.GetParamsList(scanner.DeviceConfig);      
                    // 参数-图像
                    ImageParams.SetParams(new CameraParams(scanner.DeviceConfig));
                    // 参数-图像处理
                    ImageTranParams.SetParams(scanner.DeviceConfig);
                    // 参数-自适应
                    AutoAdaptParams.SetParams(scanner.DeviceConfig);
                    // 参数-自适应-有效的区域
                    (view.light.DataContext as ucLightControlViewModel).LightState = (LightState)scanner.DeviceConfig.defaultLib.IMAGE_PARAM_lightCtl;
                    // This must run after the light view model's LightState is set from
                    // IMAGE_PARAM_lightCtl, because the value passed here is read back from that
                    // view model and cast to byte.
                    AutoAdaptParams.SetParams((byte)(view.light.DataContext as ucLightControlViewModel).LightState);
                    // The decode window edges are stored as percentages of the image, and this
                    // view model's Width and Height scale them to pixels. For example, windowLeft
                    // 25 with Width 1280 gives left = 320.
                    int X = scanner.DeviceConfig.defaultLib.DECODER_PARAM_windowLeft;
                    int Y = scanner.DeviceConfig.defaultLib.DECODER_PARAM_windowTop;
                    int X2 = scanner.DeviceConfig.defaultLib.DECODER_PARAM_windowRight;
                    int Y2 = scanner.DeviceConfig.defaultLib.DECODER_PARAM_windowBottom;
                    // The 100.0 literal forces floating-point division. With integer division, any
                    // percentage below 100 would become 0.
                    Double left = (X / 100.0) * Width;
                    Double top = (Y / 100.0) * Height;
                    Double right = (X2 / 100.0) * Width;
                    Double bottom = (Y2 / 100.0) * Height;
                    (view.ImageDisplay.DataContext as HalconObjViewModel).SourceRegion = new HRegion((double)top, (double)left, (double)bottom, (double)right);
                    // 参数-库
                    LibParamas.Clear();
                    // The list is cleared and rebuilt, one LibParama for each entry of libConfigs.
                    // Each gets a 1-based number: index 0 becomes library 1.
                    for (byte libIdx = 0; libIdx < scanner.DeviceConfig.libConfigs.Length; libIdx++)
                        LibParamas.Add(new LibParama(scanner.DeviceConfig.libConfigs[libIdx], (byte)(libIdx + 1)));
                    // 参数-解码
                    SetDecodeParams(scanner.DeviceConfig);
                    // 参数-输入
                    InputParams.SetParams(scanner.DeviceConfig.operatorLib, scanner.DeviceConfig.defaultLib, scanner.DeviceConfig.multiLib);
                    // 参数-输出
                    OutputParams.SetParams(scanner.DeviceConfig.operatorLib, scanner.DeviceConfig.multiLib, scanner.DeviceConfig.communityLib);
                    // 输出DataFomatter
                    OnPropertyChanged(nameof(OutputParams));
                    // 参数-设备连结
                    DeviceConnectParams.SetParams(scanner.DeviceConfig.communityLib);
                    // 参数-操作员参数
                    GeneralControlParams.SetParams(scanner.DeviceConfig.operatorLib, scanner.DeviceConfig.communityLib);
                    // 参数-解码
                    DecodeParams.SetParams(scanner.DeviceConfig.defaultLib);
                    // 参数-DataFomatter-显示-后处理
                    for (int i = 0; i < 8; i++)
                    {
                        (view.ucOutDataFMT.DataContext as ucOutDataFMTViewModel).DataFormatterOutDataFMTs[i].Enable = scanner.DeviceConfig.multiLib.dataFormatter_outDataFMTs[i].Enable;
                        (view.ucOutDataFMT.DataContext as ucOutDataFMTViewModel).DataFormatterOutDataFMTs[i].Prior = scanner.DeviceConfig.multiLib.dataFormatter_outDataFMTs[i].prior;
                    }
                    // Runs after all Prior values are copied, so the list view is re-sorted using
                    // the device's priorities.
                    view.ucOutDataFMT.ResortListViewItem();
                    // 参数-DataFomatter
                    DataFormatterParams.SetParams(scanner.DeviceConfig.operatorLib);
                    // 相关
                    MatchParams.SetParams(scanner.DeviceConfig.operatorLib);
                    // 参数-数据编辑
                    DataEdit.SetParams(scanner.DeviceConfig.operatorLib, scanner.DeviceConfig.multiLib);
                    // 参数-多码：规则列表
                    MultiBarCodeRule.SetParams(scanner.DeviceConfig.operatorLib, scanner.DeviceConfig.multiLib, scanner.ImageWidth, scanner.ImageHeight);
                    // 组合网络
                    CombineNetWorkModel.SetParams(scanner.DeviceConfig.communityLib,currentItem);
                    // PLC
                    PLCParams.SetParams(scanner.DeviceConfig.communityLib);
                    // 脚本
                    ScriptParamsViewModel.SetParams(scanner.DeviceConfig.operatorLib);
                    // FTP
                    FTPParams.SetParams(scanner.DeviceConfig.operatorLib,scanner.DeviceConfig.communityLib);
                    //附加功能
                    AddParams.SetParams(scanner.DeviceConfig);
                    //TOF触发器
                    if (currentItem.Type == Dornerix.MiraLin.Model.DeviceType.T_MicroStar)
                    {
                        // TOF trigger parameters are loaded only when the current device type is
                        // T_MicroStar. Other types leave TOFTrigerParams as it was.
                        TOFTrigerParams.SetParams(scanner.DeviceConfig);
                    }
                    // 记录旧配置
                    IContractResolver contractResolver = scanner.GetJasonRuler();
                    // The snapshot is taken after every group has been loaded from
                    // scanner.DeviceConfig. It uses the scanner's own contract resolver to control
                    // which members the deep copy includes.
                    OldDeviceConfig = DeviceConfig.DeepCopy(scanner.DeviceConfig, contractResolver);

                    // Raised after LibParamas has been rebuilt, so that anything bound to the
                    // library enable status refreshes.
                    OnPropertyChanged(nameof(LibsEnableStatus));
                    if (showMesBox)
                    {
                        // The success message appears only when the caller asks for it. The
                        // failure warnings above are shown regardless of showMesBox.
                        System.Windows.MessageBox.Show(view, StaticResource.GetAppResourceByKey("msg8"), StaticResource.GetAppResourceByKey("title_GetParameters"), MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    ProgressValue = 100;

                }

            }
        }

        /// <summary>
        /// Lib添加更名时需要更新关联LIB的名字
        /// </summary>
        public void OnChanged()
        {
            // Each library entry refreshes itself first. Then LibsEnableStatus is re-raised and
            // the combined-network model updates its names, so both see the new library names.
            for (int i = 0; i < LibParamas.Count; i++)
            {
                LibParamas[i].OnUpdate();
            }
            OnPropertyChanged(nameof(LibsEnableStatus));
            CombineNetWorkModel.UpdataName();
        }

        #region 基础参数-编码格式
        /// <summary>
        /// 设置解码参数
        /// </summary>
        /// <param name="deviceConfig"></param>
        void SetDecodeParams(DeviceConfig deviceConfig)
        {

            // The fixed index order is 0 Codabar, 1 Code39, 2 ITF25, 3 Code93, 4 Code128, 5
            // GS1-128, 6 UPC-A, 7 EAN-13, 8 EAN-8, 9 PDF417, 10 MicroPDF417, 11 QR, 12 Data
            // Matrix. Any nonzero enable byte counts as enabled. After each block,
            // Vm_CbEnableChanged is called with the symbology's display name.
            CodeParamCollection[0].IsEnable = (deviceConfig.defaultLib.CODE_INFO_codeBar_enable > 0);
            CodeParamCollection[0].MinLen = deviceConfig.defaultLib.CODE_INFO_codeBar_minLen;
            CodeParamCollection[0].MaxLen = deviceConfig.defaultLib.CODE_INFO_codeBar_maxLen;
            CodeParamCollection[0].CheckDigitMode = deviceConfig.defaultLib.CODE_INFO_codeBar_checkDigitMode;
            CodeParamCollection[0].StartStopEnable = deviceConfig.defaultLib.CODE_INFO_codeBar_startAndStop;
            CodeParamCollection[0].InverseMode = deviceConfig.defaultLib.CODE_INFO_codeBar_inverse;
            Vm_CbEnableChanged("Codabar", CodeParamCollection[0].IsEnable);

            CodeParamCollection[1].IsEnable = (deviceConfig.defaultLib.CODE_INFO_CODE39_enable > 0);
            CodeParamCollection[1].MinLen = deviceConfig.defaultLib.CODE_INFO_CODE39_minLen;
            CodeParamCollection[1].MaxLen = deviceConfig.defaultLib.CODE_INFO_CODE39_maxLen;
            CodeParamCollection[1].CheckDigitMode = deviceConfig.defaultLib.CODE_INFO_CODE39_checkDigitMode;
            CodeParamCollection[1].StartStopEnable = deviceConfig.defaultLib.CODE_INFO_CODE39_startStopTransmitEnable;
            CodeParamCollection[1].InverseMode = deviceConfig.defaultLib.CODE_INFO_CODE39_inverse;
            CodeParamCollection[1].Base32Enable = deviceConfig.defaultLib.CODE_INFO_CODE39_base32Enable;
            CodeParamCollection[1].FullAsciiEnable = deviceConfig.defaultLib.CODE_INFO_CODE39_fullAsciiEnable;
            Vm_CbEnableChanged("Code39", CodeParamCollection[1].IsEnable);

            CodeParamCollection[2].IsEnable = (deviceConfig.defaultLib.CODE_INFO_CODE2OF5_I25Enable > 0);
            CodeParamCollection[2].MinLen = deviceConfig.defaultLib.CODE_INFO_CODE2OF5_minLen;
            CodeParamCollection[2].MaxLen = deviceConfig.defaultLib.CODE_INFO_CODE2OF5_maxLen;
            CodeParamCollection[2].CheckDigitMode = deviceConfig.defaultLib.CODE_INFO_CODE2OF5_checkDigitMode;
            CodeParamCollection[2].InverseMode = deviceConfig.defaultLib.CODE_INFO_CODE2OF5_i25_inverse;
            Vm_CbEnableChanged("ITF25", CodeParamCollection[2].IsEnable);

            CodeParamCollection[3].IsEnable = (deviceConfig.defaultLib.CODE_INFO_CODE93_enable > 0);
            CodeParamCollection[3].MinLen = deviceConfig.defaultLib.CODE_INFO_CODE93_minLen;
            CodeParamCollection[3].MaxLen = deviceConfig.defaultLib.CODE_INFO_CODE93_maxLen;
            CodeParamCollection[3].InverseMode = deviceConfig.defaultLib.CODE_INFO_CODE93_inverse;
            Vm_CbEnableChanged("Code93", CodeParamCollection[3].IsEnable);

            CodeParamCollection[4].IsEnable = (deviceConfig.defaultLib.CODE_INFO_CODE128_enable > 0);
            CodeParamCollection[4].MinLen = deviceConfig.defaultLib.CODE_INFO_CODE128_minLen;
            CodeParamCollection[4].MaxLen = deviceConfig.defaultLib.CODE_INFO_CODE128_maxLen;
            CodeParamCollection[4].InverseMode = deviceConfig.defaultLib.CODE_INFO_CODE128_c128_inverse;
            CodeParamCollection[4].IsISBT128Enable = deviceConfig.defaultLib.CODE_INFO_CODE128_isbt128Enable;
            // 事件传递1
            CodeParamCollection[4].MinLenChanged += CodeParamCollection[5].ChangedMinLen;
            CodeParamCollection[4].MaxLenChanged += CodeParamCollection[5].ChangedMaxLen;
            //事件传递1(结束)
            Vm_CbEnableChanged("Code128", CodeParamCollection[4].IsEnable);

            CodeParamCollection[5].IsEnable = (deviceConfig.defaultLib.CODE_INFO_CODE128_gs1128Enable > 0);
            CodeParamCollection[5].InverseMode = deviceConfig.defaultLib.CODE_INFO_CODE128_gsi_128_inverse;
            CodeParamCollection[5].Delimiter = deviceConfig.defaultLib.CODE_INFO_CODE128_gs1_128_delimiter;
            // GS1-128 reads the Code128 length fields. GetDecodeParams writes lengths only from
            // index 4, so index 5 keeps no separate length of its own.
            CodeParamCollection[5].MinLen = deviceConfig.defaultLib.CODE_INFO_CODE128_minLen;
            CodeParamCollection[5].MaxLen = deviceConfig.defaultLib.CODE_INFO_CODE128_maxLen;
            //代理传递2
            CodeParamCollection[5].MinLenChanged += CodeParamCollection[4].ChangedMinLen;
            CodeParamCollection[5].MaxLenChanged += CodeParamCollection[4].ChangedMaxLen;
            //代理传递2(结束)
            Vm_CbEnableChanged("GS1-128", CodeParamCollection[5].IsEnable);

            CodeParamCollection[6].IsEnable = (deviceConfig.defaultLib.CODE_INFO_UPC_UPCAEnable > 0);
            // UPC-A, EAN-13 and EAN-8 all load their inverse mode from the single
            // CODE_INFO_UPC_upca_inverse field. A change on any one of them is forwarded to the
            // other two through these InverseModeChanged subscriptions.
            CodeParamCollection[6].CheckDigitEnable = deviceConfig.defaultLib.CODE_INFO_UPC_checkDigitMode;
            CodeParamCollection[6].InverseMode = deviceConfig.defaultLib.CODE_INFO_UPC_upca_inverse;
            //事件传递3
            CodeParamCollection[6].InverseModeChanged += CodeParamCollection[7].ChangedInverseMode;
            CodeParamCollection[6].InverseModeChanged += CodeParamCollection[8].ChangedInverseMode;
            //事件传递3(结束)
            Vm_CbEnableChanged("UPC-A", CodeParamCollection[6].IsEnable);

            CodeParamCollection[7].IsEnable = (deviceConfig.defaultLib.CODE_INFO_EAN_EAN13Enable > 0);
            CodeParamCollection[7].CheckDigitEnable = deviceConfig.defaultLib.CODE_INFO_EAN_ean13checkDigitMode;
            CodeParamCollection[7].ISBNOnEnable = deviceConfig.defaultLib.CODE_INFO_EAN_ean13IsbnOn;
            // EAN-13 has no inverse field of its own here; it takes the shared UPC value.
            CodeParamCollection[7].InverseMode = deviceConfig.defaultLib.CODE_INFO_UPC_upca_inverse;
            //代理传递4
            CodeParamCollection[7].InverseModeChanged += CodeParamCollection[6].ChangedInverseMode;
            CodeParamCollection[7].InverseModeChanged += CodeParamCollection[8].ChangedInverseMode;
            //代理传递4(结束)
            Vm_CbEnableChanged("EAN/JAN-13", CodeParamCollection[7].IsEnable);

            CodeParamCollection[8].IsEnable = (deviceConfig.defaultLib.CODE_INFO_EAN_EAN8Enable > 0);
            CodeParamCollection[8].CheckDigitEnable = deviceConfig.defaultLib.CODE_INFO_EAN_ean8checkDigitMode;
            // EAN-8 also takes the shared UPC inverse value, and its changes are forwarded to
            // UPC-A and EAN-13 below.
            CodeParamCollection[8].InverseMode = deviceConfig.defaultLib.CODE_INFO_UPC_upca_inverse;
            //代理传递5
            CodeParamCollection[8].InverseModeChanged += CodeParamCollection[6].ChangedInverseMode;
            CodeParamCollection[8].InverseModeChanged += CodeParamCollection[7].ChangedInverseMode;
            //代理传递5(结束)
            Vm_CbEnableChanged("EAN/JAN-8", CodeParamCollection[8].IsEnable);

            CodeParamCollection[9].IsEnable = (deviceConfig.defaultLib.CODE_INFO_PDF_enable > 0);
            CodeParamCollection[9].MinLen = deviceConfig.defaultLib.CODE_INFO_PDF_minLen;
            CodeParamCollection[9].MaxLen = deviceConfig.defaultLib.CODE_INFO_PDF_maxLen;
            CodeParamCollection[9].InverseMode = deviceConfig.defaultLib.CODE_INFO_PDF_pdf417_inverse;
            Vm_CbEnableChanged("PDF417", CodeParamCollection[9].IsEnable);

            CodeParamCollection[10].IsEnable = (deviceConfig.defaultLib.CODE_INFO_PDF_MicroPdfEnable > 0);
            CodeParamCollection[10].MinLen = deviceConfig.defaultLib.CODE_INFO_PDF_microPdfminlen;
            CodeParamCollection[10].MaxLen = deviceConfig.defaultLib.CODE_INFO_PDF_microPdfmaxlen;
            Vm_CbEnableChanged("MicroPDF417", CodeParamCollection[10].IsEnable);

            // CODE_INFO_QR_enable is a bit field. Bit 0 means enabled, bits 0 and 1 together mean
            // inverse mode 1, and bit 4 (16) means mirror. For example, 19 = 16+2+1 gives enabled,
            // inverse 1 and mirror 1. A value of 2 alone reads as disabled with inverse 0.
            CodeParamCollection[11].IsEnable = (deviceConfig.defaultLib.CODE_INFO_QR_enable & 1) == 1 ? true : false;
            CodeParamCollection[11].MinLen = deviceConfig.defaultLib.CODE_INFO_QR_minLen;
            CodeParamCollection[11].MaxLen = deviceConfig.defaultLib.CODE_INFO_QR_maxLen;
            byte inverseModeQr = 0;
            // Inverse is 1 only when both of the two low bits are set. In every other case
            // inverseModeQr keeps its initial 0.
            if ((deviceConfig.defaultLib.CODE_INFO_QR_enable & 3) == 3)
                inverseModeQr = 1;
            else if ((deviceConfig.defaultLib.CODE_INFO_QR_enable & 1) == 1)
                inverseModeQr = 0;
            CodeParamCollection[11].InverseMode = inverseModeQr;
            CodeParamCollection[11].MirrorEnable = (deviceConfig.defaultLib.CODE_INFO_QR_enable & 16) == 16 ? (byte)1 : (byte)0;
            CodeParamCollection[11].SymbolSizeQR = deviceConfig.defaultLib.CODE_INFO_QR_symbolSize;
            Vm_CbEnableChanged("QR code", CodeParamCollection[11].IsEnable);

            CodeParamCollection[12].IsEnable = (deviceConfig.defaultLib.CODE_INFO_DM_enable > 0);
            CodeParamCollection[12].MinLen = deviceConfig.defaultLib.CODE_INFO_DM_minLen;
            CodeParamCollection[12].MaxLen = deviceConfig.defaultLib.CODE_INFO_DM_maxLen;
            byte inverseModeDm = 0;
            // Data Matrix uses the same layout as QR, except that the mirror flag is bit 6 (64).
            // For example, 67 = 64+2+1 reads as enabled, inverse 1 and mirror 1.
            if ((deviceConfig.defaultLib.CODE_INFO_DM_enable & 3) == 3)
                inverseModeDm = 1;
            else if ((deviceConfig.defaultLib.CODE_INFO_DM_enable & 1) == 1)
                inverseModeDm = 0;
            CodeParamCollection[12].InverseMode = inverseModeDm;
            CodeParamCollection[12].MirrorEnable = (deviceConfig.defaultLib.CODE_INFO_DM_enable & 64) == 64 ? (byte)1 : (byte)0;
            CodeParamCollection[12].SymbolSize = deviceConfig.defaultLib.CODE_INFO_DM_symbolSize;
            CodeParamCollection[12].MinModuleCnt = deviceConfig.defaultLib.CODE_INFO_DM_minModuleCnt;
            CodeParamCollection[12].MaxModuleCnt = deviceConfig.defaultLib.CODE_INFO_DM_maxModuleCnt;
            CodeParamCollection[12].MinPPM = deviceConfig.defaultLib.CODE_INFO_DM_ppmMin;
            CodeParamCollection[12].MaxPPM = deviceConfig.defaultLib.CODE_INFO_DM_ppmMax;
            CodeParamCollection[12].DMPEnable = deviceConfig.defaultLib.CODE_INFO_DM_DPM_Enable;
            CodeParamCollection[12].RectangleEnable = deviceConfig.defaultLib.CODE_INFO_DM_rectangleEnable;
            CodeParamCollection[12].LowContrastEnable = deviceConfig.defaultLib.CODE_INFO_DM_lowContrastEnable;
            Vm_CbEnableChanged("Data Matrix", CodeParamCollection[12].IsEnable);
        }
        /// <summary>
        /// 恢复解码参数
        /// </summary>
        /// <param name="deviceConfig"></param>
        void GetDecodeParams(ref DeviceConfig deviceConfig)
        {
            // Writes the UI values back through the ref parameter, reversing SetDecodeParams.
            // Fields cast with (byte) keep only the low eight bits of the UI value.
            deviceConfig.defaultLib.CODE_INFO_codeBar_enable = CodeParamCollection[0].IsEnable ? (byte)1 : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_codeBar_minLen = (byte)CodeParamCollection[0].MinLen;
            deviceConfig.defaultLib.CODE_INFO_codeBar_maxLen = (byte)CodeParamCollection[0].MaxLen;
            deviceConfig.defaultLib.CODE_INFO_codeBar_checkDigitMode = (byte)CodeParamCollection[0].CheckDigitMode;
            deviceConfig.defaultLib.CODE_INFO_codeBar_startAndStop = CodeParamCollection[0].StartStopEnable;
            deviceConfig.defaultLib.CODE_INFO_codeBar_inverse = CodeParamCollection[0].InverseMode;

            deviceConfig.defaultLib.CODE_INFO_CODE39_enable = CodeParamCollection[1].IsEnable ? (byte)1 : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_CODE39_minLen = CodeParamCollection[1].MinLen;
            deviceConfig.defaultLib.CODE_INFO_CODE39_maxLen = CodeParamCollection[1].MaxLen;
            deviceConfig.defaultLib.CODE_INFO_CODE39_checkDigitMode = (byte)CodeParamCollection[1].CheckDigitMode;
            deviceConfig.defaultLib.CODE_INFO_CODE39_startStopTransmitEnable = CodeParamCollection[1].StartStopEnable;
            deviceConfig.defaultLib.CODE_INFO_CODE39_inverse = CodeParamCollection[1].InverseMode;
            deviceConfig.defaultLib.CODE_INFO_CODE39_base32Enable = CodeParamCollection[1].Base32Enable;
            deviceConfig.defaultLib.CODE_INFO_CODE39_fullAsciiEnable = CodeParamCollection[1].FullAsciiEnable;

            deviceConfig.defaultLib.CODE_INFO_CODE2OF5_I25Enable = CodeParamCollection[2].IsEnable ? (byte)1 : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_CODE2OF5_minLen = CodeParamCollection[2].MinLen;
            deviceConfig.defaultLib.CODE_INFO_CODE2OF5_maxLen = CodeParamCollection[2].MaxLen;
            deviceConfig.defaultLib.CODE_INFO_CODE2OF5_checkDigitMode = (byte)CodeParamCollection[2].CheckDigitMode;
            deviceConfig.defaultLib.CODE_INFO_CODE2OF5_i25_inverse = CodeParamCollection[2].InverseMode;

            deviceConfig.defaultLib.CODE_INFO_CODE93_enable = CodeParamCollection[3].IsEnable ? (byte)1 : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_CODE93_minLen = CodeParamCollection[3].MinLen;
            deviceConfig.defaultLib.CODE_INFO_CODE93_maxLen = CodeParamCollection[3].MaxLen;
            deviceConfig.defaultLib.CODE_INFO_CODE93_inverse = CodeParamCollection[3].InverseMode;


            deviceConfig.defaultLib.CODE_INFO_CODE128_enable = CodeParamCollection[4].IsEnable ? (byte)1 : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_CODE128_minLen = CodeParamCollection[4].MinLen;
            deviceConfig.defaultLib.CODE_INFO_CODE128_maxLen = CodeParamCollection[4].MaxLen;
            deviceConfig.defaultLib.CODE_INFO_CODE128_c128_inverse = CodeParamCollection[4].InverseMode;
            deviceConfig.defaultLib.CODE_INFO_CODE128_isbt128Enable = CodeParamCollection[4].IsISBT128Enable;
            // GS1-128's enable, inverse and delimiter are stored in the Code128 block alongside
            // Code128's own settings.
            deviceConfig.defaultLib.CODE_INFO_CODE128_gs1128Enable = CodeParamCollection[5].IsEnable ? (byte)1 : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_CODE128_gsi_128_inverse = CodeParamCollection[5].InverseMode;
            deviceConfig.defaultLib.CODE_INFO_CODE128_gs1_128_delimiter = CodeParamCollection[5].Delimiter;

            deviceConfig.defaultLib.CODE_INFO_UPC_UPCAEnable = CodeParamCollection[6].IsEnable ? (byte)1 : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_UPC_checkDigitMode = CodeParamCollection[6].CheckDigitEnable;
            // Only UPC-A's inverse mode is written back. EAN-13 and EAN-8 are kept in step with it
            // through the InverseModeChanged forwarding, so there is no separate field for them.
            deviceConfig.defaultLib.CODE_INFO_UPC_upca_inverse = CodeParamCollection[6].InverseMode;

            deviceConfig.defaultLib.CODE_INFO_EAN_EAN13Enable = CodeParamCollection[7].IsEnable ? (byte)1 : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_EAN_ean13checkDigitMode = CodeParamCollection[7].CheckDigitEnable;
            deviceConfig.defaultLib.CODE_INFO_EAN_ean13IsbnOn = CodeParamCollection[7].ISBNOnEnable;

            deviceConfig.defaultLib.CODE_INFO_EAN_EAN8Enable = CodeParamCollection[8].IsEnable ? (byte)1 : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_EAN_ean8checkDigitMode = CodeParamCollection[8].CheckDigitEnable;

            deviceConfig.defaultLib.CODE_INFO_PDF_enable = CodeParamCollection[9].IsEnable ? (byte)1 : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_PDF_minLen = CodeParamCollection[9].MinLen;
            deviceConfig.defaultLib.CODE_INFO_PDF_maxLen = CodeParamCollection[9].MaxLen;
            deviceConfig.defaultLib.CODE_INFO_PDF_pdf417_inverse = CodeParamCollection[9].InverseMode;

            deviceConfig.defaultLib.CODE_INFO_PDF_MicroPdfEnable = CodeParamCollection[10].IsEnable ? (byte)1 : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_PDF_microPdfminlen = CodeParamCollection[10].MinLen;
            deviceConfig.defaultLib.CODE_INFO_PDF_microPdfmaxlen = CodeParamCollection[10].MaxLen;

            // Packs QR as InverseMode*2 + 1 + MirrorEnable*16. Inverse 1 with mirror 1 gives
            // 2+1+16 = 19, which SetDecodeParams decodes back to the same settings. When QR is
            // disabled, 0 is written and the inverse and mirror settings are not kept on the
            // device.
            deviceConfig.defaultLib.CODE_INFO_QR_enable = CodeParamCollection[11].IsEnable ? (byte)(CodeParamCollection[11].InverseMode * 2 + 1 + CodeParamCollection[11].MirrorEnable * 16) : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_QR_minLen = CodeParamCollection[11].MinLen;
            deviceConfig.defaultLib.CODE_INFO_QR_maxLen = CodeParamCollection[11].MaxLen;
            deviceConfig.defaultLib.CODE_INFO_QR_symbolSize = CodeParamCollection[11].SymbolSizeQR;

            // Data Matrix uses the same packing with mirror at 64. For example, inverse 1 with
            // mirror 0 gives 3, and a disabled code writes 0.
            deviceConfig.defaultLib.CODE_INFO_DM_enable = CodeParamCollection[12].IsEnable ? (byte)(CodeParamCollection[12].InverseMode * 2 + 1 + CodeParamCollection[12].MirrorEnable * 64) : (byte)0;
            deviceConfig.defaultLib.CODE_INFO_DM_minLen = CodeParamCollection[12].MinLen;
            deviceConfig.defaultLib.CODE_INFO_DM_maxLen = CodeParamCollection[12].MaxLen;
            deviceConfig.defaultLib.CODE_INFO_DM_symbolSize = CodeParamCollection[12].SymbolSize;
            deviceConfig.defaultLib.CODE_INFO_DM_minModuleCnt = (byte)CodeParamCollection[12].MinModuleCnt;
            deviceConfig.defaultLib.CODE_INFO_DM_maxModuleCnt = (byte)CodeParamCollection[12].MaxModuleCnt;
            deviceConfig.defaultLib.CODE_INFO_DM_ppmMin = CodeParamCollection[12].MinPPM;
            deviceConfig.defaultLib.CODE_INFO_DM_ppmMax = CodeParamCollection[12].MaxPPM;
            deviceConfig.defaultLib.CODE_INFO_DM_DPM_Enable = CodeParamCollection[12].DMPEnable;
            deviceConfig.defaultLib.CODE_INFO_DM_rectangleEnable = CodeParamCollection[12].RectangleEnable;
            deviceConfig.defaultLib.CODE_INFO_DM_lowContrastEnable = CodeParamCollection[12].LowContrastEnable;
        }
        /// <summary>
        /// 初始化VM的编码格式事件
        /// </summary>
        public void IniCbEnableChanged()
        {
            foreach (var VM in CodeParamCollection)
            {
                // Removing the handler before adding it keeps exactly one subscription per entry,
                // even if this method runs more than once. In C#, removing a handler that was
                // never attached does nothing.
                VM.CbEnableChanged -= Vm_CbEnableChanged;
                VM.CbEnableChanged += Vm_CbEnableChanged;
            }
        }
        public void DeIniCbEnableChanged()
        {
            foreach (var VM in CodeParamCollection)
            {
                // Reverses IniCbEnableChanged. After this, changes to an entry's enable checkbox
                // no longer reach Vm_CbEnableChanged.
                VM.CbEnableChanged -= Vm_CbEnableChanged;
            }
        }
        /// <summary>
        /// 初始化编码格式的树形列表
        /// </summary>
        void IniCodeTree()
        {
            // Builds a three-level tree: root "0" has the 1D "1", 2D "2" and Stack "3" groups as
            // children. Each leaf's two-digit ID starts with its parent's digit. The root label
            // comes from the application resource treeview_CodeType.
            CheckTreeViewModel root = new CheckTreeViewModel("0", Application.Current.Resources["treeview_CodeType"].ToString());
            CheckTreeViewModel root1D = new CheckTreeViewModel("1", "1D Code");
            CheckTreeViewModel eCode128 = new CheckTreeViewModel("11", "Code39/Code128/GS1-128");
            CheckTreeViewModel eCodaBar = new CheckTreeViewModel("12", "CodaBar/ITF25/Code93");
            CheckTreeViewModel eEANUPC = new CheckTreeViewModel("13", "EAN/UPC");
            root1D.AddChild(eCode128);
            root1D.AddChild(eCodaBar);
            root1D.AddChild(eEANUPC);
            CheckTreeViewModel root2D = new CheckTreeViewModel("2", "2D Code");
            CheckTreeViewModel eQRDM = new CheckTreeViewModel("21", "QR/DM");
            root2D.AddChild(eQRDM);
            CheckTreeViewModel rootStack = new CheckTreeViewModel("3", "Stack Code");
            CheckTreeViewModel ePdfMicro = new CheckTreeViewModel("31", "PDF417/MicroPDF");
            rootStack.AddChild(ePdfMicro);
            root.AddChild(root1D);
            root.AddChild(root2D);
            root.AddChild(rootStack);
            // CodeTree is replaced with a new one-element list holding the root, so bindings get a
            // fresh tree each time this runs.
            CodeTree = new List<CheckTreeViewModel> { root };
            // All nine nodes, groups as well as leaves, report check-state changes to the same
            // EndNode_CBCheckState handler.
            root.CBCheckState += EndNode_CBCheckState;
            root1D.CBCheckState += EndNode_CBCheckState;
            root2D.CBCheckState += EndNode_CBCheckState;
            rootStack.CBCheckState += EndNode_CBCheckState;
            eCode128.CBCheckState += EndNode_CBCheckState;
            eCodaBar.CBCheckState += EndNode_CBCheckState;
            eEANUPC.CBCheckState += EndNode_CBCheckState;
            eQRDM.CBCheckState += EndNode_CBCheckState;
            ePdfMicro.CBCheckState += EndNode_CBCheckState;
        }
        #endregion

        /// <summary>
        /// 重新设置ip,并且重连x4
        /// </summary>
        /// <param name="newip"></param>
        void X4Reconnect(string newip)
        {

            // scanner must be non-null here; only Commucation is null-checked. The receive buffer
            // is cleared, then the device is disconnected and image drawing is stopped, before the
            // two-second pause.
            scanner.Commucation?.ClearBuff();
            scanner.Disconnect();
            view.ImageDisplay.EndDraw();
            // This pause blocks the calling thread for two seconds before the reconnect is
            // started.
            Thread.Sleep(2000);

            // Dispatcher.Invoke runs the IP update and Connect on the view's UI thread and waits
            // for them to finish. The new IP is stored before Connect(null) runs, so the
            // connection uses newip.
            view.Dispatcher.Invoke(() =>
            {
                UpdataDevIP(newip);
                Connect(null);
            });

        }
    }
}
