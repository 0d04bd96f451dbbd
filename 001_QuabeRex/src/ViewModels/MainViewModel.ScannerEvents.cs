/*
 * Handles the events raised by the scanner SDK and by the IP-change dialog for the main window,
 * and moves their data onto the UI. Decoded-image frames are saved once on request, converted to
 * HALCON images, scaled to the current Width and Height, and shown with the code regions and
 * optional labels. Decoded texts are added to the code table. Image-only frames feed the snapshot
 * window and the hardware-trigger save folder, while SDK messages and logs are echoed to the
 * terminal window once it is initialised and shown. A successful IP change rebuilds the matching
 * entries in DevicesList and DeviceListfold, regroups the tree and restores the tree selection.
 */
using Microsoft.Win32;
using Dornerix.Common;
using Dornerix.MiraLin.Model;
using QuabeRex.Helper;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.UserControls;
using QuabeRex.Views;
using MiraLin;
using HalconDotNet;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Image = System.Drawing.Image;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Newtonsoft.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace QuabeRex.ViewModels
{
    internal partial class MainViewModel : ObservableObject
    {
        /// <summary>
        /// 更新设备IP
        /// </summary>
        /// <param name="newip"></param>
        private void UpdataDevIP(string newip)
        {
            //更新DevicesList
            DeviceInfoModel res = DevicesList.Where(obj => obj.Device.Ip == currentItem.Device.Ip && obj.Device.Loaclip == currentItem.Device.Loaclip).FirstOrDefault();
            // The current item is expected to be in DevicesList, matched by both its device IP and
            // its local adapter IP. Only the copy gets the new address, and the old model is
            // swapped out rather than edited in place.
            DEVICE_INFO device = res.Device.Copy();
            device.Ip = newip;
            // DevicesList.Add is used directly here, while MainViewModel_SendMessageEvent adds the
            // same entry through AddDeviceToList.
            DevicesList.Remove(res);
            CurrentItem = new DeviceInfoModel(device);
            DevicesList.Add(CurrentItem);

            //更新DeviceListfold
            DeviceInfoModel tar = DeviceListfold.Where(obj => obj.Device.Ip == res.Device.Ip && obj.Device.Loaclip == res.Device.Loaclip).FirstOrDefault();
            if (tar != null)
            {
                DEVICE_INFO device2 = tar.Device.Copy();
                device2.Ip = newip;
                RemoveDeviceFormList(tar, DeviceListfold);
                AddDeviceToList(new DeviceInfoModel(device2), DeviceListfold);
            }

            // The groups are rebuilt before the selection is restored, so the tree items searched
            // below already hold the new CurrentItem.
            UpdateDevGroup();
            // When an adapter node is selected and it is the adapter this device hangs on, its
            // children are searched for the new item. Other adapter nodes are left alone.
            if (SelectViewItem.DataContext is NetworkAdapterInfo)
            {
                if ((SelectViewItem.DataContext as NetworkAdapterInfo).IPV4 == currentItem.Device.Loaclip)
                {
                    for (int i = 0; i < SelectViewItem.Items.Count; i++)
                    {
                        if (SelectViewItem.Items[i] is DeviceInfoModel)
                        {
                            // This is a reference comparison, so it only matches the very model
                            // object that was just assigned to CurrentItem.
                            if (SelectViewItem.Items[i] == CurrentItem)
                            {
                                TreeViewItem parentTreeViewItem3 = SelectViewItem.ItemContainerGenerator.ContainerFromItem(SelectViewItem.Items[i]) as TreeViewItem;
                                parentTreeViewItem3.IsSelected = true;
                            }
                        }
                        else if (SelectViewItem.Items[i] is List<DeviceInfoModel>)
                        {
                            // A grouped child holds a list of devices. The group is matched with
                            // IsSame rather than by reference, because the grouped list may hold
                            // its own model objects.
                            List<DeviceInfoModel> list = (SelectViewItem.Items[i] as List<DeviceInfoModel>).Cast<DeviceInfoModel>().ToList();
                            var tmp = list.Find(x => x.IsSame(CurrentItem));
                            if (tmp != null)
                            {
                                var parentTreeViewItem1 = SelectViewItem.ItemContainerGenerator.ContainerFromItem(SelectViewItem.Items[i]) as TreeViewItem;
                                parentTreeViewItem1.IsExpanded = true;
                                // Containers for a collapsed TreeViewItem's children are generated
                                // only after layout. Expanding and calling UpdateLayout first lets
                                // ContainerFromItem return the child's TreeViewItem instead of
                                // null.
                                parentTreeViewItem1.UpdateLayout();
                                var parentTreeViewItem2 = parentTreeViewItem1.ItemContainerGenerator.ContainerFromItem(tmp) as TreeViewItem;
                                parentTreeViewItem2.IsSelected = true;
                            }
                        }
                    }
                }
            }
            else
            {
                DependencyObject parentObject;
                for (parentObject = VisualTreeHelper.GetParent((DependencyObject)SelectViewItem); !(null == parentObject) && !(parentObject is TreeViewItem); parentObject = VisualTreeHelper.GetParent(parentObject))
                {
                    if (parentObject is null)
                    {
                        break;
                    }
                }
                // A device or other non-adapter node stays selected: it is simply marked selected
                // again after the regroup.
                SelectViewItem.IsSelected = true;
            }

        }

        /// <summary>
        /// 在树形菜单的集合中存在设备信息则将其添加到设备列表中
        /// </summary>
        /// <param name="devs"> 当前机器已经找到的设备 </param>
        private void AddDevicesManual(List<DeviceInfoModel> devs)
        {
            try
            {
                // items is the tree's live ItemCollection, so the second Count check below sees
                // anything the two commands added.
                ItemCollection items = view.netTreeView.Items;

                if (items.Count == 0)
                {
                    // An empty tree is first filled by running the update command and then the
                    // selection command on the tree view. Only after that are the devices placed.
                    CMDUpdataTreeViewItem.Execute(view.netTreeView);
                    CMDSelectedItemChanged.Execute(view.netTreeView);
                }

                if (items.Count == 0) return;

                // Devices are matched to adapters by comparing each adapter node's IPV4 with the
                // device's local IP. A device whose local IP matches no adapter is skipped without
                // any log.
                foreach (var obj in items)
                {
                    NetworkAdapterInfo item = (obj as NetworkAdapterInfo);
                    if (item == null) continue;
                    NLogHelper.Instance.Trace("遍历网卡此网卡IP" + item.IPV4);
                    for (int i = 0; i < devs.Count; i++)
                    {
                        NLogHelper.Instance.Trace("尝试添加设备" + devs[i].DeviceIP);
                        NLogHelper.Instance.Trace("Name:" + devs[i].UserName);
                        NLogHelper.Instance.Trace("Loaclip: " + devs[i].Device.Loaclip);

                        if (item.IPV4 == devs[i].Device.Loaclip)
                        {
                            NLogHelper.Instance.Trace("找到设备对应的网卡，网卡IP " + devs[i].Device.Loaclip);
                            // ContainerFromItem gives null for an adapter whose container has not
                            // been generated. The cast and ItemsSource access then throw, and the
                            // outer catch logs it and ends the whole pass, including the devices
                            // not yet handled.
                            DependencyObject container = view.netTreeView.ItemContainerGenerator.ContainerFromItem(obj);
                            IEnumerable source = ((TreeViewItem)container).ItemsSource;
                            // If this adapter node has no child list yet, this device is added to
                            // DevicesList and the adapter's group is rebuilt.
                            if (source == null || (!(source is List<object>)) || (source as List<object>).Count == 0)
                            {
                                if (DevicesList == null) DevicesList = new List<DeviceInfoModel>();
                                AddDeviceToList(devs[i], DevicesList);
                                UpdateDevGroup(item);
                                ((TreeViewItem)container).ExpandSubtree();
                                NLogHelper.Instance.Trace("添加" + devs[i].DeviceIP + "到网卡IP " + devs[i].Device.Loaclip);
                            }
                            else
                            {
                                List<object> list = source as List<object>;
                                bool findDevice = false;
                                foreach (var s in list)
                                {
                                    if (s is DeviceInfoModel && (s as DeviceInfoModel).DeviceIP == devs[i].DeviceIP)
                                    {
                                        findDevice = true;
                                        break;
                                    }
                                    if (s is ObservableCollection<DeviceInfoModel>)
                                    {
                                        bool flag = false;
                                        foreach (DeviceInfoModel ss in s as ObservableCollection<DeviceInfoModel>)
                                        {
                                            if (ss == null) continue;
                                            if (ss.DeviceIP == devs[i].DeviceIP)
                                            {
                                                flag = true;
                                                break;
                                            }
                                        }
                                        if (flag)
                                        {
                                            findDevice = true;
                                            break;
                                        }
                                    }
                                }
                                // This branch adds and regroups like the empty-list branch above,
                                // but it does not expand the subtree.
                                if (!findDevice)
                                {
                                    AddDeviceToList(devs[i], DevicesList);
                                    UpdateDevGroup(item);
                                    NLogHelper.Instance.Trace("添加" + devs[i].DeviceIP + "到网卡IP " + devs[i].Device.Loaclip);
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                NLogHelper.Instance.Error(ex);
            }
        }

        /// <summary>
        /// Setting CamNo always raises CamNo's change notification, even when the value is the
        /// same.
        /// </summary>
        public int CamNo
        {
            get => camNo;
            set { camNo = value; OnPropertyChanged("CamNo"); }
        }


        #region 抓图线程相关代码
        /// <summary>
        /// This is the main per-frame handler and runs on the SDK's thread. UI work is pushed
        /// through view.InvokeIfRequired, and any exception, including a null frame or image
        /// reaching the conversion below, is logged and drops the frame.
        /// </summary>
        private void Scanner_ReceiveImageDataEvent(ImageData obj)
        {
            try
            {
                HObject sourceImage;
                //发送了抓图命令
                if (grabImageflag)
                {
                    // The grab flag is a one-shot request. It is cleared before saving, so only
                    // the first frame after the request is written.
                    grabImageflag = false;
                    if (obj != null && obj.Image != null)
                    {

                        if (!Directory.Exists(StaticResource.GrabPath))
                        {
                            Directory.CreateDirectory(StaticResource.GrabPath);
                        }

                        // The file name is the local time down to milliseconds, for example
                        // 20240131142530123.bmp. Two grabs within the same millisecond would map
                        // to the same file name.
                        string filePath = System.IO.Path.Combine(StaticResource.GrabPath, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bmp");
                        try
                        {
                            // Saving runs on the UI thread from a new Bitmap built from the frame.
                            // Any failure in the save or the message box is swallowed, and the
                            // frame is still displayed.
                            view.InvokeIfRequired(() =>
                            {
                                (new Bitmap(obj.Image as Bitmap)).Save(filePath, ImageFormat.Bmp);
                                MessageBox.Show(StaticResource.GetAppResourceByKey("msg19") + "\r\n" + filePath, StaticResource.GetAppResourceByKey("title_SaveImage"), MessageBoxButton.OK, MessageBoxImage.Information);
                            });
                        }
                        catch
                        {

                        }
                    }
                }

                // Only 24bpp RGB frames use the colour conversion. Every other pixel format goes
                // through the 8-bit converter.
                HImage image = (obj.Image as Bitmap).PixelFormat == PixelFormat.Format24bppRgb ? (obj.Image as Bitmap).Bitmap2HImage_24() : (obj.Image as Bitmap).Bitmap2HImage_8();
                if (imageViewWindow != null)
                {
                    imageViewWindow.InvokeIfRequired(() =>
                    {
                        // The window is checked again inside the UI call because it may have been
                        // closed or hidden between the outer check and the dispatch.
                        if (imageViewWindow == null || !imageViewWindow.IsVisible) return;
                        DateTime captureTime = DateTime.Now;
                        ImageSource bitmapImageSource = (obj.Image as Bitmap).BitmapToBitmapSource();
                        (imageViewWindow.DataContext as ImageViewModel).AddImageData(new ImageModel(bitmapImageSource, captureTime.ToString("yyyyMMddHHmmssfff"), captureTime));
                    });
                }

                foreach (var item in obj.code)
                {
                    // Each code's raw bytes are run through encoding detection before being turned
                    // into text. The detected name is passed to Encoding.GetEncoding, which throws
                    // for a name it does not know, and that ends the handling of this frame.
                    string encodingName = identifyEncodingName.GetEncodingName(item.data.ToSByteArray());
                    string result = Encoding.GetEncoding(encodingName).GetString(item.data, 0, item.data.Length);
                    // dataindex is incremented on the SDK thread, before the UI dispatch, so each
                    // code gets its number in arrival order.
                    CodeResult code = new CodeResult(dataindex++, result, item.time, obj.f, item.type);

                    view.InvokeIfRequired(() =>
                    {
                        // Newest codes go to the top of the table and the grid's ScrollViewer,
                        // found as the child of its first visual child, is scrolled to the top.
                        CodeCollection.Insert(0, code);
                        Decorator border = VisualTreeHelper.GetChild(view.codeDataTable, 0) as Decorator;
                        if (border != null)
                        {
                            ScrollViewer scrollViewer = border.Child as ScrollViewer;
                            if (scrollViewer != null) scrollViewer.ScrollToHome();
                        }
                        // The trim runs after the insert. When the 1024th row arrives, Count
                        // becomes 1024 and the oldest row is removed, so after each insert the
                        // table holds at most 1023 rows.
                        if (CodeCollection.Count >= 1024)
                        {
                            CodeCollection.RemoveAt(CodeCollection.Count - 1);
                        }
                    });

                }
                // Region objects come from the same code list and are split into three sets that
                // are handed to the image view model.
                CodeRectangles rectangles = new CodeRectangles(obj.code);

                view.InvokeIfRequired(() =>
                {
                    (view.ImageDisplay.DataContext as HalconObjViewModel).GRegion = rectangles.GoodRectangles;
                    (view.ImageDisplay.DataContext as HalconObjViewModel).NRegion = rectangles.NormalRectangles;
                    (view.ImageDisplay.DataContext as HalconObjViewModel).BRegion = rectangles.BadRectangles;
                });

                // The display size follows the scanner's reported image size whenever both
                // dimensions are positive. Otherwise the last Width and Height are kept and used
                // for scaling.
                if (scanner.ImageWidth > 0 && scanner.ImageHeight > 0)
                {
                    Height = scanner.ImageHeight;
                    Width = scanner.ImageWidth;
                }
                // The frame is resized to exactly Width by Height with the "constant"
                // interpolation. The intermediate HImage is disposed here, and only the scaled
                // copy goes to the display.
                HOperatorSet.ZoomImageSize(image, out sourceImage, Width, Height, "constant");  //图像缩放
                image.Dispose();

                //更新UI类线程
                view.InvokeIfRequired(() =>
                {
                    //显示图像
                    (view.ImageDisplay.DataContext as HalconObjViewModel).SourceImage = sourceImage;
                    //计算帧率
                    fps.IncreaseFrameNum();
                    //界面显示采集到的图像相关信息
                    FrameInfo = GetCameraAcqInfo();
                    //显示相机号
                    CamNo = obj.CamNo;
                });

                //绘制区域
                view.InvokeIfRequired(() =>
                {
                    // With labelling on, two label sets are drawn in image coordinates on the
                    // HALCON window: Texts in orange-red boxes and Texts0 in green boxes. Both are
                    // drawn after the call that assigns the new source image.
                    if (IsLabel)
                    {
                        view.ImageDisplay.hSmartWindowControlWPF1.HalconWindow.DispText(rectangles.Texts, "image",
                        rectangles.Rows, rectangles.Columns, "black",
                        new HTuple("box", "box_color", "shadow"), new HTuple("true", "orange red", "false")
                        );

                        view.ImageDisplay.hSmartWindowControlWPF1.HalconWindow.DispText(rectangles.Texts0, "image",
                        rectangles.Rows0, rectangles.Columns0, "black",
                        new HTuple("box", "box_color", "shadow"), new HTuple("true", "#008000", "false")
                        );
                    }
                });
            }
            catch (Exception ex)
            {
                // The handler logs and returns, so a bad frame never stops the event source.
                NLogHelper.Instance.Error(ex);
            }
        }
        #endregion

        #region
        /// <summary>
        /// The message is always written to the log at Info level. The terminal echo is posted with
        /// BeginInvoke, so the SDK thread does not wait for the UI.
        /// </summary>
        private void Scanner_SendMessageEvent(string mes, bool iserror)
        {
            NLogHelper.Instance.Info(mes);
            view.BeginInvokeIfRequired(() =>
            {
                // Terminal output is only produced once the terminal has been initialised and is
                // currently shown. Messages arriving earlier appear only in the log.
                if (isIniTerminal)
                {
                    if (terminalWindow.IsShow)
                    {
                        if (iserror)
                        {
                            // The message and the localised "send" label are passed as format
                            // arguments. Only the {0} slot is in the format string.
                            LogTerminal.Suc("SDK  {0}", new object[] { mes, StaticResource.GetAppResourceByKey("Terminal_Send") });
                        }
                        else
                        {

                            LogTerminal.Suc("SDK  {0}", new object[] { mes, StaticResource.GetAppResourceByKey("Terminal_Send") });
                        }
                    }
                }
            });

        }
        #endregion

        #region
        private void Scanner_LogEvent(string obj)
        {
            // Socket logs go to the Debug log. In the terminal the {1} slot places the localised
            // label before the text.
            NLogHelper.Instance.Debug(obj);
            view.BeginInvokeIfRequired(() =>
            {
                if (isIniTerminal)
                {
                    if (terminalWindow.IsShow)
                    {
                        LogTerminal.Info("SDK Socket {1} {0}", new object[] { obj, StaticResource.GetAppResourceByKey("Terminal_Error Return") });
                    }
                }
            });
        }
        #endregion

        #region
        private void Scanner_CbMessageTerminalEvent(string arg1, string arg2)
        {
            // Unlike the other echo handlers, this one writes nothing to the log and only feeds
            // the terminal grid.
            view.BeginInvokeIfRequired(() =>
            {
                if (isIniTerminal)
                {
                    if (terminalWindow.IsShow)
                    {
                        (terminalWindow.DataContext as TerminalViewModel).AddData(arg1.Trim(), arg2.Trim().Trim('\r', '\n'), true);

                        // The first visual child of the terminal DataGrid is taken as its border,
                        // and its child ScrollViewer is scrolled to the end so the newest row
                        // stays in view. A missing border or ScrollViewer simply skips the scroll.
                        Decorator border = VisualTreeHelper.GetChild(terminalWindow.dgTerminal, 0) as Decorator;
                        if (border != null)
                        {
                            ScrollViewer scrollViewer = border.Child as ScrollViewer;
                            if (scrollViewer != null) scrollViewer.ScrollToEnd();
                        }
                    }
                }
            });
        }
        #endregion

        #region
        private void Scanner_ReceiveMessageEvent(string arg1, string arg2, string arg3)
        {

            // All three parts are logged at Trace level joined by "|". The terminal line puts the
            // localised receive label ({3}) first.
            NLogHelper.Instance.Trace(arg1 + "|" + arg2 + "|" + arg3);
            view.BeginInvokeIfRequired(() =>
            {
                if (isIniTerminal)
                {
                    if (terminalWindow.IsShow)
                    {
                        LogTerminal.Info("SDK {3} {0}|{1}|{2}", new object[] { arg1, arg2, arg3, StaticResource.GetAppResourceByKey("Terminal_Receive") });

                    }
                }
            });
        }
        #endregion

        #region
        private void Scanner_ReceiveFocalDistanceEvent(int diatance)
        {
            // The focal value is set directly on the UI thread, or with a blocking
            // Dispatcher.Invoke from any other thread. The SDK thread waits until the value is
            // applied.
            if (view.Dispatcher.Thread != Thread.CurrentThread)
            {
                view.Dispatcher.Invoke(() => { ImageParams.FocalValue = diatance; });
            }
            else
            {
                ImageParams.FocalValue = diatance;
            }
        }
        #endregion

        #region
        private void Scanner_ReceiveTuneResultEvent(LearnResultLib obj)
        {
            // LibNo is 1-based and must be between 1 and LibParamas.Count. For example, LibNo 3
            // writes LibParamas[2]. An out-of-range LibNo drops the whole result, including the
            // exposure, gain and light values below.
            if (AutoAdaptParams.LibNo <= this.LibParamas.Count && AutoAdaptParams.LibNo > 0)
            {
                if (view.Dispatcher.Thread != Thread.CurrentThread)
                {
                    view.Dispatcher.Invoke(() =>
                    {
                        // The tuned data is applied to the library entry, and its display string
                        // is rebuilt from CodeTypeParams. Command state is then re-queried so
                        // buttons reflect the new parameters.
                        this.LibParamas[AutoAdaptParams.LibNo - 1].SetLibParama(obj.data, AutoAdaptParams.LibNo);
                        this.LibParamas[AutoAdaptParams.LibNo - 1].StrcodeParams = this.LibParamas[AutoAdaptParams.LibNo - 1].CodeTypeParams.ToString();
                        CommandManager_RequerySuggested(null, null);
                    });
                }
                else
                {
                    this.LibParamas[AutoAdaptParams.LibNo - 1].SetLibParama(obj.data, AutoAdaptParams.LibNo);
                    this.LibParamas[AutoAdaptParams.LibNo - 1].StrcodeParams = this.LibParamas[AutoAdaptParams.LibNo - 1].CodeTypeParams.ToString();
                    CommandManager_RequerySuggested(null, null);
                }
                // These fields are stored on the calling thread after the blocking Invoke has
                // finished, so they are set only after the library entry has been updated.
                expo = obj.data.expo;
                gain = obj.data.gain;
                light = obj.data.light_group;
            }
        }
        #endregion

        #region
        private void Scanner_ReceiveStopTuneResultEvent(bool obj)
        {
            if (view.Dispatcher.Thread != Thread.CurrentThread)
            {
                view.Dispatcher.Invoke(() =>
                {
                    // The button goes back to the auto-tune label only while it still shows the
                    // "stopping" text. Both are compared as strings. SetResourceReference keeps
                    // the label tied to the resource, so it follows later resource changes.
                    if (view.btnAutoTune.Content.ToString() == Application.Current.Resources["btnOnStoppingContent"].ToString())
                    {
                        view.btnAutoTune.SetResourceReference(ContentControl.ContentProperty, "btnAutoTuneContent");
                    }
                    // Command availability is refreshed whether or not the label changed.
                    CommandManager_RequerySuggested(null, null);
                });
            }
            else
            {
                if (view.btnAutoTune.Content.ToString() == Application.Current.Resources["btnOnStoppingContent"].ToString())
                {
                    view.btnAutoTune.SetResourceReference(ContentControl.ContentProperty, "btnAutoTuneContent");
                }
                CommandManager_RequerySuggested(null, null);
            }
        }
        #endregion

        #region
        private void Scanner_ReceiveCodeDataEvent(string obj)
        {
            // Decoded text from the SDK is shown in the terminal under the fixed OPDECRE tag,
            // trimmed the same way as terminal callbacks, and scrolled into view.
            view.BeginInvokeIfRequired(() =>
            {
                if (isIniTerminal)
                {
                    if (terminalWindow.IsShow)
                    {
                        (terminalWindow.DataContext as TerminalViewModel).AddData("OPDECRE", obj.Trim().Trim('\r', '\n'));
                        Decorator border = VisualTreeHelper.GetChild(terminalWindow.dgTerminal, 0) as Decorator;
                        if (border != null)
                        {
                            ScrollViewer scrollViewer = border.Child as ScrollViewer;
                            if (scrollViewer != null) scrollViewer.ScrollToEnd();
                        }
                    }
                }
            });
        }
        #endregion
        #region
        /// <summary>
        /// Handles frames that come without decode results. A pending manual grab takes priority.
        /// The hardware-trigger save runs only when no grab is pending and either external input
        /// enable is 2.
        /// </summary>
        private void Scanner_ReceiveOnlyImageDataEvent(Image img)
        {
            if (grabImageflag)
            {
                grabImageflag = false;
                if (img != null)
                {

                    if (!Directory.Exists(StaticResource.GrabPath))
                    {
                        Directory.CreateDirectory(StaticResource.GrabPath);
                    }

                    // Manual grabs of image-only frames use the same timestamp naming and folder
                    // as decoded frames.
                    string filePath = System.IO.Path.Combine(StaticResource.GrabPath, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bmp");
                    try
                    {
                        view.InvokeIfRequired(() =>
                        {
                            (new Bitmap(img as Bitmap)).Save(filePath, ImageFormat.Bmp);
                            MessageBox.Show(StaticResource.GetAppResourceByKey("msg19") + "\r\n" + filePath, StaticResource.GetAppResourceByKey("title_SaveImage"), MessageBoxButton.OK, MessageBoxImage.Information);
                        });
                    }
                    catch
                    {

                    }
                }
            }
            else if (InputParams.ExtInput1Enable == 2 || InputParams.ExtInput2Enable == 2)
            {
                // Hardware-triggered frames go to their own folder and show no message box.
                Scanner_ReceiveOnlyImageDataEventHardware(img);
            }

            if (window != null)
            {
                // The snapshot window gets the frame through a blocking Invoke on its own
                // dispatcher. The frame is resized to Width by Height when both are positive,
                // which are the values the decoded-image handler keeps up to date, and it is
                // passed through unscaled otherwise.
                window.Dispatcher.Invoke(() =>
                {
                    if (Width > 0 && Height > 0)
                    {
                        Image resizeImage = Dornerix.Common.ImageHelper.ResizeImage(img, new System.Drawing.Size(Width, Height));
                        window.bkimage.SetImage(resizeImage as Bitmap);
                    }
                    else
                    {
                        window.bkimage.SetImage(img as Bitmap);
                    }

                });
            }
        }
        #endregion

        #region
        private void Scanner_ReceiveOnlyImageDataEventHardware(Image img)
        {
            if (img != null)
            {
                if (!Directory.Exists(StaticResource.GrabPathHardware))
                {
                    Directory.CreateDirectory(StaticResource.GrabPathHardware);
                }

                // Names use the same millisecond timestamp format as manual grabs.
                string filePath = System.IO.Path.Combine(StaticResource.GrabPathHardware, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bmp");
                try
                {
                    view.InvokeIfRequired(() =>
                    {
                        // The copy is disposed right after saving, and save errors are swallowed
                        // without any user message.
                        using (Bitmap copy = new Bitmap(img as Bitmap))
                        {
                            copy.Save(filePath, ImageFormat.Bmp);
                        }
                    });
                }
                catch
                {

                }
            }
        }

        #endregion

        #region 监听修改ip结果
        /// <summary>
        /// Runs when the IP dialog reports a change. tarIP is the new address, and mes is passed on
        /// to the SDK call along with the current local and device IPs.
        /// </summary>
        private void MainViewModel_SendMessageEvent(string tarIP, string mes)
        {
            DornerixScanner.ModfiyIP(currentItem.Device.Loaclip, currentItem.Device.Ip, mes);
            // ModifyIPResult is read right after the call and compared with the known codes.
            // Success, failure and address-in-use each have their own message, and any other value
            // falls to the generic warning.
            if (DornerixScanner.ModifyIPResult == (long)ModifyIpErrorCodeType.ModifyIpSuccess)
            {
                // On success the device entries are rebuilt exactly as in UpdataDevIP, except that
                // the new model is added to DevicesList through AddDeviceToList.
                DeviceInfoModel res = DevicesList.Where(obj => obj.Device.Ip == currentItem.Device.Ip && obj.Device.Loaclip == currentItem.Device.Loaclip).FirstOrDefault();
                DEVICE_INFO device = res.Device.Copy();
                device.Ip = tarIP;
                DevicesList.Remove(res);
                CurrentItem = new DeviceInfoModel(device);
                AddDeviceToList(CurrentItem, DevicesList);

                DeviceInfoModel tar = DeviceListfold.Where(obj => obj.Device.Ip == res.Device.Ip && obj.Device.Loaclip == res.Device.Loaclip).FirstOrDefault();
                if (tar != null)
                {
                    DEVICE_INFO device2 = tar.Device.Copy();
                    device2.Ip = tarIP;
                    RemoveDeviceFormList(tar, DeviceListfold);
                    AddDeviceToList(new DeviceInfoModel(device2), DeviceListfold);
                }

                UpdateDevGroup();
                // The tree selection is restored as in UpdataDevIP: matching children of the
                // selected adapter are selected, expanding a group first so its child container
                // exists.
                if (SelectViewItem.DataContext is NetworkAdapterInfo)
                {
                    if ((SelectViewItem.DataContext as NetworkAdapterInfo).IPV4 == currentItem.Device.Loaclip)
                    {
                        for (int i = 0; i < SelectViewItem.Items.Count; i++)
                        {
                            if (SelectViewItem.Items[i] is DeviceInfoModel)
                            {
                                if (SelectViewItem.Items[i] == CurrentItem)
                                {
                                    TreeViewItem parentTreeViewItem3 = SelectViewItem.ItemContainerGenerator.ContainerFromItem(SelectViewItem.Items[i]) as TreeViewItem;
                                    parentTreeViewItem3.IsSelected = true;
                                }
                            }
                            else if (SelectViewItem.Items[i] is List<DeviceInfoModel>)
                            {
                                List<DeviceInfoModel> list = (SelectViewItem.Items[i] as List<DeviceInfoModel>).Cast<DeviceInfoModel>().ToList();
                                var tmp = list.Find(x => x.IsSame(CurrentItem));
                                if (tmp != null)
                                {
                                    var parentTreeViewItem1 = SelectViewItem.ItemContainerGenerator.ContainerFromItem(SelectViewItem.Items[i]) as TreeViewItem;
                                    parentTreeViewItem1.IsExpanded = true;
                                    parentTreeViewItem1.UpdateLayout();
                                    var parentTreeViewItem2 = parentTreeViewItem1.ItemContainerGenerator.ContainerFromItem(tmp) as TreeViewItem;
                                    parentTreeViewItem2.IsSelected = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    DependencyObject parentObject;
                    for (parentObject = VisualTreeHelper.GetParent((DependencyObject)SelectViewItem); !(null == parentObject) && !(parentObject is TreeViewItem); parentObject = VisualTreeHelper.GetParent(parentObject))
                    {
                        if (parentObject is null)
                        {
                            break;
                        }
                    }
                    SelectViewItem.IsSelected = true;
                }
                // Setting DialogResult to true closes a window opened with ShowDialog. The field
                // is then cleared so the next change opens a new dialog.
                modfiyIP.DialogResult = true;
                modfiyIP = null;
                MessageBox.Show(StaticResource.GetAppResourceByKey("msg17"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if (DornerixScanner.ModifyIPResult == (long)ModifyIpErrorCodeType.ModifyIpFail)
            {
                // On failure the dialog is left open, so the user can try again or cancel.
                MessageBox.Show(StaticResource.GetAppResourceByKey("msg23"), StaticResource.GetAppResourceByKey("title_Warning"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if (DornerixScanner.ModifyIPResult == (long)ModifyIpErrorCodeType.ModifyIpBeingUsed)
            {
                MessageBox.Show(StaticResource.GetAppResourceByKey("msg25"), StaticResource.GetAppResourceByKey("title_Warning"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                // Any result code other than success, failure or address-in-use ends here with the
                // generic msg18 warning.
                MessageBox.Show(StaticResource.GetAppResourceByKey("msg18"), StaticResource.GetAppResourceByKey("title_Warning"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        #endregion
    }
}
