/*
 * Code-behind for the main window: it makes a MainViewModel the DataContext, then forwards most UI
 * events to that view model's commands or sends short command strings straight to its Scanner when
 * one is connected. The language is switched by swapping an English or Chinese merged resource
 * dictionary, then resetting the UI culture, the message-box captions and the strings that are not
 * resource-bound. Minimizing can hide the window to a tray icon. Keyboard and text filters cap
 * lengths and characters before bindings push values. Modal dialogs are opened with this window as
 * owner, and some write their results back into the view model after they close.
 */
using HalconDotNet;
using Dornerix.Common;
using Dornerix.MiraLin.Model;
using QuabeRex.Resource;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;

namespace QuabeRex.Views
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow: System.Windows.Window
    {
        /// <summary>
        /// Tray icon created in the constructor and shown at once. A left double-click restores the
        /// window through Show.
        /// </summary>
        private System.Windows.Forms.NotifyIcon notifyIcon;
        /// <summary>
        /// English dictionary found among the merged dictionaries by IniLangRes. It stays null if
        /// no source name contains "En.xaml".
        /// </summary>
        private ResourceDictionary resourceDictionaryEn;
        /// <summary>
        /// Chinese counterpart of resourceDictionaryEn, matched on "Zh.xaml".
        /// </summary>
        private ResourceDictionary resourceDictionaryZh;
        /// <summary>
        /// Width of the device-info column saved when the column is hidden, so that showing it
        /// again restores the same size. It is 0 until the column is first hidden.
        /// </summary>
        private double oldGridLength_devinfo;
        /// <summary>
        /// Unit of the saved width. If the column is shown before it was ever hidden, this is still
        /// the enum default, so the restore is GridLength(0, Auto).
        /// </summary>
        private GridUnitType unitType_devinfo;
        /// <summary>
        /// Last left-button state seen on the image display, updated by the mouse down and up
        /// handlers.
        /// </summary>
        public MouseButtonState st;

        /// <summary>
        /// Every handler below casts DataContext to MainViewModel, so the assignment in this
        /// constructor must happen before any of them fire.
        /// </summary>
        public MainWindow()
        {
            // HALCON system setting applied once, before any controls or the view model are built,
            // so that later HALCON region operations run with clipping off.
            HSystem.SetSystem("clip_region", "false");
            InitializeComponent();
            // Assigning DataContext below selects the language box, whose handler uses the
            // dictionaries found here.
            IniLangRes();
            //创建并设置ViewModel
            this.DataContext = new ViewModels.MainViewModel(this);
            // Set after DataContext because it reads a collection from the view model that was
            // just created.
            this.itemsControl.ItemsSource = (this.DataContext as ViewModels.MainViewModel).CodeParamCollection;
            // Title is set before the tray icon is built because the icon's tooltip text copies
            // it.
            Title = StaticResource.WindowTitle;


            (light.DataContext as UserControls.ucLightControlViewModel).NotifyLightState += MainWindow_NotifyLightState;

            // Display names paired with numeric ids for the output-way combo box.
            // cbxOutway_SelectionChanged compares the Name field.
            var oway = new List<Outway>()
            { new Outway("TCP Server", 2) ,
                new Outway("TCP Client", 8),
                new Outway("Terminal", 7),
                new Outway("USB HID", 5),
                new Outway("USB Serial", 6),
                new Outway("RS232", 3),
                new Outway("RS485", 4)
            };
            // The list is assigned in code rather than bound, so the combo box holds these Outway
            // objects and its SelectionChanged items can be type-tested as Outway.
            this.cbxOutway.ItemsSource = oway;
            //用于显示ico图标
            notifyIcon = new System.Windows.Forms.NotifyIcon();
            notifyIcon.Text = Title;
            // Uses the icon embedded in the running executable.
            notifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);//程序默认图标  
            notifyIcon.Visible = true;
            // Only a left-button double-click restores the window. Other buttons are ignored.
            notifyIcon.MouseDoubleClick += (o, e) =>
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    Show(o, e);
                }
            };
            // Subscribed last, after the tray icon exists, because Window_StateChanged makes that
            // icon visible.
            StateChanged += Window_StateChanged;
        }

        /// <summary>
        /// Snapshot of the application's merged dictionaries, searched by file name. The language
        /// handler adds and removes these same instances later, so both must be captured before any
        /// switch takes place.
        /// </summary>
        private void IniLangRes()
        {
            List<ResourceDictionary> dicts = new List<ResourceDictionary>();
            foreach (ResourceDictionary dict in Application.Current.Resources.MergedDictionaries)
            {
                dicts.Add(dict);
            }
            string requestedCultureEn = "En.xaml";
            // The first dictionary whose source path contains the file name wins. With no match
            // the field stays null.
            resourceDictionaryEn = dicts.FirstOrDefault(d => d.Source.OriginalString.Contains(requestedCultureEn));
            string requestedCultureZh = "Zh.xaml";
            resourceDictionaryZh = dicts.FirstOrDefault(d => d.Source.OriginalString.Contains(requestedCultureZh));
        }
        /// <summary>
        /// Applies the language stored in the view model, so the sender and the event args are
        /// never read. That is why ComboBox_SelectionChanged_2 can call it with nulls.
        /// </summary>
        private void RadioButtonMenuItem_Checked(object sender, RoutedEventArgs e)
        {
            // The view-model value is cast to LanguageEnum. Any value other than En or Zh changes
            // no dictionaries but still runs SwitchLang.
            switch ((LanguageEnum)(this.DataContext as ViewModels.MainViewModel).Language)
            {
                case LanguageEnum.En:
                    // The other language is removed before the target is added, so only one
                    // language dictionary is merged at a time and its keys are not shadowed. The
                    // Contains checks keep repeated calls from adding the same dictionary twice.
                    if (Application.Current.Resources.MergedDictionaries.Contains(resourceDictionaryZh))
                        Application.Current.Resources.MergedDictionaries.Remove(resourceDictionaryZh);
                    if (!Application.Current.Resources.MergedDictionaries.Contains(resourceDictionaryEn))
                        Application.Current.Resources.MergedDictionaries.Add(resourceDictionaryEn);
                    // The new culture is read back in MenuItem_Click to choose the print-preview
                    // document.
                    CultureInfo.CurrentUICulture = new CultureInfo("en-US", false);
                    // Button captions for MessageBoxManager, set by hand here because they do not
                    // come from the resource dictionary.
                    MessageBoxManager.OK = "OK";
                    MessageBoxManager.Cancel = "Cancel";
                    MessageBoxManager.Yes = "Yes";
                    MessageBoxManager.No = "No";
                    break;
                case LanguageEnum.Zh:
                    if (Application.Current.Resources.MergedDictionaries.Contains(resourceDictionaryEn))
                        Application.Current.Resources.MergedDictionaries.Remove(resourceDictionaryEn);
                    if (!Application.Current.Resources.MergedDictionaries.Contains(resourceDictionaryZh))
                        Application.Current.Resources.MergedDictionaries.Add(resourceDictionaryZh);
                    CultureInfo.CurrentUICulture = new CultureInfo("zh-CN", false);
                    MessageBoxManager.OK = "确定";
                    MessageBoxManager.Cancel = "取消";
                    MessageBoxManager.Yes = "是";
                    MessageBoxManager.No = "否";
                    break;
            }
            // Runs after the dictionary swap so that the lookups inside SwitchLang read the new
            // language's strings.
            SwitchLang();

        }
        /// <summary>
        /// Copies strings for the current language into places that hold plain values rather than
        /// resource references. Those places do not follow a dictionary swap on their own.
        /// </summary>
        private void SwitchLang()
        {
            // The indexer returns the entry from the dictionary just merged. A missing key returns
            // null, and the ToString call would then throw.
            netTreeView.Header = Application.Current.Resources["netTreeViewHeaderText"].ToString();
            (DataContext as ViewModels.MainViewModel).FrameInfo = Application.Current.Resources["statusBarFrameInfoText"].ToString();
            (this.DataContext as ViewModels.MainViewModel).CodeTree[0].ViewName = Application.Current.Resources["treeview_CodeType"].ToString();
            // The spacer label's width is bound to the toolbar's ActualWidth through a converter.
            // The binding is rebuilt on each switch, so the converter runs again with the new
            // language's text widths.
            Binding binding = new Binding();
            binding.Source =mToolBar;
            binding.Path = new PropertyPath("ActualWidth");
            binding.Mode = BindingMode.OneWay;
            binding.Converter = new Converts.WidthConvertMultiLang();
            this.lblSpace.SetBinding(WidthProperty, binding);
            (DataContext as ViewModels.MainViewModel).OnChanged();
        }

        /// <summary>
        /// Brings the window back from the tray: taskbar entry restored, maximized, and activated.
        /// The window is always maximized, whatever its size was before it was minimized.
        /// </summary>
        private void Show(object sender, EventArgs e)
        {
            this.ShowInTaskbar = true;
            this.WindowState = WindowState.Maximized;
            this.Activate();
        }

        private void Close(object sender, EventArgs e)
        {
            // Shuts down the whole application, not just this window, so Window_Closing is not
            // where this path starts.
            Application.Current.Shutdown();
        }
        /// <summary>
        /// Hides the taskbar entry only when the window is minimized and the tray option is on.
        /// Restoring goes through Show, which turns the taskbar entry back on.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (this.WindowState == WindowState.Minimized && StaticResource.UseNotifyIcon)//判断该窗体是否是最小化
            {
                this.ShowInTaskbar = false;//任务栏不显示图标
                this.notifyIcon.Visible = true;//显示托盘
            }
        }
        /// <summary>
        /// The light control may raise this event off the UI thread. Dispatcher.Invoke runs the
        /// view-model update on the UI thread and blocks the caller until it finishes.
        /// </summary>
        private void MainWindow_NotifyLightState(byte st)
        {
            this.Dispatcher.Invoke(() =>
            {
                (this.DataContext as ViewModels.MainViewModel).SetLightStatus(st);
            });
        }
        /// <summary>
        /// Adjusts parts of the ToolBar template by their part names. The null checks let a
        /// template without these parts pass with no effect.
        /// </summary>
        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            ToolBar toolBar = sender as ToolBar;
            var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
            {
                // Collapsing the overflow grid hides the toolbar's overflow toggle.
                overflowGrid.Visibility = Visibility.Collapsed;
            }

            var mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;
            if (mainPanelBorder != null)
            {
                mainPanelBorder.Margin = new Thickness(0);
            }
        }

        private void interfaceTreeView_Selected(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the TreeViewItem that raised the bubbling Selected event. The
            // command's CanExecute decides whether it is acted on.
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            if ((DataContext as ViewModels.MainViewModel).CMDUpdataTreeViewItem.CanExecute(item)) (DataContext as ViewModels.MainViewModel).CMDUpdataTreeViewItem.Execute(item);
            // Resets horizontal scroll so a newly selected deep item does not leave the view
            // scrolled sideways.
            scrollviewer.ScrollToLeftEnd();
        }

        /// <summary>
        /// The selected item is the netTreeView node itself, an adapter or a device; the command
        /// lists the adapters or sets the selected interface or device.
        /// </summary>
        private void interfaceTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            (DataContext as ViewModels.MainViewModel).CMDSelectedItemChanged.Execute(e.NewValue);
        }

        /// <summary>
        /// By the time Click is raised, a checkable MenuItem's IsChecked already holds its new
        /// state, so checked means show the column and unchecked means hide it.
        /// </summary>
        private void MenuItem读码器列表_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as MenuItem).IsChecked)
            {
                this.deviceInfoGridColumn.Width = new System.Windows.GridLength(oldGridLength_devinfo, unitType_devinfo);
            }
            else
            {
                // Value and unit are saved separately because GridLength is rebuilt from both. A
                // star-sized column must come back star-sized, not as pixels.
                oldGridLength_devinfo = this.deviceInfoGridColumn.Width.Value;
                unitType_devinfo = this.deviceInfoGridColumn.Width.GridUnitType;
                // A zero width hides the column but keeps it in the grid, so the column index
                // stays valid.
                this.deviceInfoGridColumn.Width = new System.Windows.GridLength(0);
            }

        }

        /// <summary>
        /// Collapsed, not Hidden, so the toolbar gives up its layout space.
        /// </summary>
        private void MenuItem快捷状态栏_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as MenuItem).IsChecked)
            {
                this.mToolBar.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.mToolBar.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Same show and collapse toggle as the toolbar, applied to the status bar.
        /// </summary>
        private void MenuItem设备状态栏_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as MenuItem).IsChecked)
            {
                this.statusBar.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.statusBar.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void scrollviewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }
        /// <summary>
        /// Puts the play/pause button back into its play state with style, tooltip and command. The
        /// tooltip string set here is the one Button_Click compares against.
        /// </summary>
        public void ResetBtnPlayPause()
        {
            btnPlayPause.SetValue(StyleProperty, this.Resources["buttonPlay"]);
            btnPlayPause.ToolTip = Application.Current.Resources["toolbarPlayTip"].ToString();
            // SetValue replaces any command that another path placed on the button.
            btnPlayPause.SetValue(Button.CommandProperty, (this.DataContext as ViewModels.MainViewModel).CMDPreview);
        }
        /// <summary>
        /// Restores the two test buttons' commands and content.
        /// </summary>
        public void ResetBtnTest()
        {
            btnRateTest.SetValue(Button.CommandProperty, (this.DataContext as ViewModels.MainViewModel).CMDRateTest);
            // SetResourceReference, unlike the plain ToolTip string in ResetBtnPlayPause, keeps
            // the content in step with later dictionary swaps.
            btnRateTest.SetResourceReference(ContentProperty, "btnRateTestContent");
            btnTimeTest.SetValue(Button.CommandProperty, (this.DataContext as ViewModels.MainViewModel).CMDTimeTest);
            btnTimeTest.SetResourceReference(ContentProperty, "btnTimeTestContent");
        }
        /// <summary>
        /// Logs which toolbar button was pressed, using its tooltip text as the name.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            // Assumes every button wired to this handler has a ToolTip. A null ToolTip throws
            // here.
            string toolTip = btn.ToolTip.ToString();
            if (toolTip != Application.Current.Resources["toolbarPlayTip"].ToString())
            {
                Dornerix.Common.SingleTemplate<Dornerix.Common.NLogHelper>.Instance.Info($"{toolTip}按钮按下");
            }
            else
            {

                Dornerix.Common.SingleTemplate<Dornerix.Common.NLogHelper>.Instance.Info($"{toolTip}按钮按下");
            }
        }

        /// <summary>
        /// Raising ClickEvent by hand only calls the Click handlers, such as the logging above. It
        /// does not run the button's Command, so the command is executed explicitly after the
        /// CanExecute check.
        /// </summary>
        private void ButtonPreview_Click(object sender, RoutedEventArgs e)
        {
            btnPlayPause.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, btnPlayPause));
            if (btnPlayPause.Command.CanExecute(btnPlayPause)) btnPlayPause.Command.Execute(btnPlayPause);
        }

        /// <summary>
        /// Hover feedback: full opacity while the pointer is over the button, and 0.2 after it
        /// leaves.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Button).Opacity = 1.0;
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Button).Opacity = 0.2;
        }

        /// <summary>
        /// Disables whatever routed command is bound to this handler. Handled stops the query from
        /// routing further, so no outer binding can enable the command again.
        /// </summary>
        private void CommandCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// Passes null as the parameter to both CanExecute and Execute.
        /// </summary>
        private void MofifyIP_Click(object sender, RoutedEventArgs e)
        {
            if ((DataContext as ViewModels.MainViewModel).CMDModifyIP.CanExecute(null)) (DataContext as ViewModels.MainViewModel).CMDModifyIP.Execute(null);
        }

        /// <summary>
        /// Moves the single ImageDisplay element between two parents. Checked puts it in column 2
        /// of mainGrid, unchecked puts it back in column 0 of ImageDisplayGrid.
        /// </summary>
        private void MenuItem图像窗口_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as MenuItem).IsChecked)
            {
                // An element can have only one visual parent, so it must be removed from the old
                // grid before it is added to the new one. Adding it first throws.
                this.ImageDisplayGrid.Children.Remove(this.ImageDisplay);
                this.mainGrid.Children.Add(this.ImageDisplay);
                Grid.SetRow(ImageDisplay, 0);
                // Row and column are attached properties, so they are set again after each move to
                // place the element in its new grid.
                Grid.SetColumn(ImageDisplay, 2);
            }
            else
            {
                this.mainGrid.Children.Remove(this.ImageDisplay);
                this.ImageDisplayGrid.Children.Add(this.ImageDisplay);
                Grid.SetRow(ImageDisplay, 0);
                Grid.SetColumn(ImageDisplay, 0);
            }
        }

        /// <summary>
        /// Only the left button is tracked. The state is recorded and logged to the console.
        /// </summary>
        private void ImageDisplay_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                st = e.ButtonState;
                Console.WriteLine("左键按下" + st.ToString());
            }
        }

        private void ImageDisplay_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // On left-button release the view model sends the region of interest, passing
                // false.
                st = e.ButtonState;
                Console.WriteLine("左键抬起" + st.ToString());
                (DataContext as ViewModels.MainViewModel).SendROI(false);
            }
        }
        /// <summary>
        /// Hover highlight for integer boxes, cleared to transparent on leave.
        /// </summary>
        private void IntBox_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as IntegerUpDown).Background = new SolidColorBrush(Color.FromRgb(190, 230, 253));
        }

        private void IntBox_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as IntegerUpDown).Background = new SolidColorBrush(Colors.Transparent);
        }

        /// <summary>
        /// Forces a pending edit to be committed before a write. Moving keyboard focus off the
        /// focused element lets a binding that updates on lost focus push its value.
        /// </summary>
        private void Button_Click_Write(object sender, RoutedEventArgs e)
        {
            IInputElement focusedControl = Keyboard.FocusedElement;
            if (focusedControl is FrameworkElement element)
            {
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // Focus then returns to the element that had it, so the user's place is kept.
                element.Focus();
            }
        }

        /// <summary>
        /// Sends a new focal value to the device only when a Scanner exists and reports a
        /// connection.
        /// </summary>
        private void Focal_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (this.DataContext != null && (this.DataContext as ViewModels.MainViewModel).Scanner != null && (this.DataContext as ViewModels.MainViewModel).Scanner.IsConnect)
                {
                    // The double is truncated to ushort. For example, 123.7 becomes 123, and the
                    // command word string for it is appended after "CFSAXXX|".
                    MiraLin.DistanceFocalParams distanceFocalParams = new MiraLin.DistanceFocalParams((ushort)e.NewValue);
                    string cmd = "CFSAXXX|" + distanceFocalParams.ConvertToCommandWordString();
                    // Blocks the calling thread, which here is the UI thread, for 500 ms before
                    // each send.
                    Thread.Sleep(500);
                    int code = (this.DataContext as ViewModels.MainViewModel).Scanner.SendCMD(cmd, 100);
                }
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds an exposure command with the value truncated to int as its last field. For
        /// example, 1200.4 becomes "CFSDXXX|515|1200". It is sent after a 100 ms pause.
        /// </summary>
        private void Expo_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                Console.WriteLine("焦距值变化:" + ((ushort)e.NewValue).ToString());
                if (this.DataContext != null && (this.DataContext as ViewModels.MainViewModel).Scanner != null && (this.DataContext as ViewModels.MainViewModel).Scanner.IsConnect)
                {
                    string cmd = "CFSDXXX|515|" + ((int)e.NewValue).ToString();
                    Thread.Sleep(100);
                    int code = (this.DataContext as ViewModels.MainViewModel).Scanner.SendCMD(cmd, 100);

                }
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same form as the exposure handler, with field 516. For example, a gain of 8 gives
        /// "CFSDXXX|516|8".
        /// </summary>
        private void Gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (this.DataContext != null && (this.DataContext as ViewModels.MainViewModel).Scanner != null && (this.DataContext as ViewModels.MainViewModel).Scanner.IsConnect)
                {
                    string cmd = "CFSDXXX|516|" + ((int)e.NewValue).ToString();
                    Thread.Sleep(100);
                    int code = (this.DataContext as ViewModels.MainViewModel).Scanner.SendCMD(cmd, 100);

                }
            }
            catch (NullReferenceException)
            {
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Runs the edit command only when the double-click lands inside a row. Clicks on headers
        /// or on the empty area below the rows find no DataGridRow ancestor and do nothing.
        /// </summary>
        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var grid = sender as DataGrid;
            var hitPoint = e.GetPosition(grid);
            var hitCtl = grid.InputHitTest(hitPoint);
            // Walks up the visual tree from the hit element until a DataGridRow is found or the
            // root is passed.
            for (DependencyObject parent = hitCtl as DependencyObject; parent != null; parent =
             VisualTreeHelper.GetParent(parent))
            {
                if (parent is DataGridRow)
                {
                    //双击的是表格项
                    (DataContext as ViewModels.MainViewModel).DataGridEditCommand.Execute(grid.SelectedItems);
                    // Returns at the first row found, so the command runs at most once per
                    // double-click. It receives all selected items, not only the row that was
                    // clicked.
                    return;
                }
            }
        }

        /// <summary>
        /// Opens the auto-tuning dialog on the view model's AutoAdaptParams and copies the
        /// processing settings back after it closes.
        /// </summary>
        private void btnAutoTuneSetting_Click(object sender, RoutedEventArgs e)
        {
            var param = (this.DataContext as ViewModels.MainViewModel).AutoAdaptParams;
            // Without parameters or with an empty processing string the dialog is not opened at
            // all.
            if (param == null || string.IsNullOrEmpty(param.ImageProcessParam)) return;
            // The light control's current state is handed to the dialog as a byte.
            var win = new AutoTuningWindow(param, (byte)(light.DataContext as UserControls.ucLightControlViewModel).LightState)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ResizeMode = ResizeMode.NoResize,
            };
            if (this.DataContext is ViewModels.MainViewModel && (this.DataContext as ViewModels.MainViewModel).CurrentItem.Type == (DeviceType)16)
            {
                win.EnableImagePro(true);
            }
            else
            {
                win.EnableImagePro(true);
            }

            // Owner must be set before ShowDialog so that CenterOwner can place the window.
            win.Owner = this;
            (win.imageuc.DataContext as UserControls.ucImageProViewModel).ShowUI(win.imageuc.mlistView, param.ImageProcessParam);
            // Blocks until the dialog closes. The lines after it read the final state of its
            // image-processing control.
            win.ShowDialog();
            // The processing string and its enable flag are written back together, even if the
            // dialog was closed without changes.
            string imgprocparam = win.imageuc.GetImagePro(out byte Enable);
            param.ImageProcessParam = imgprocparam;
            param.ImageProcessParamEnable = Enable;


        }

        /// <summary>
        /// Sends the combo box's zero-based index as the last field. For example, index 2 gives
        /// "CFSSXXX|021|2", sent with 5000 as the second argument.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.DataContext != null && (this.DataContext as ViewModels.MainViewModel).Scanner != null && (this.DataContext as ViewModels.MainViewModel).Scanner.IsConnect)
                {
                    string cmd = "CFSSXXX|021|" + (sender as ComboBox).SelectedIndex.ToString();
                    int code = (this.DataContext as ViewModels.MainViewModel).Scanner.SendCMD(cmd, 5000);
                }
            }
            catch (NullReferenceException)
            {
            }
            catch (System.Exception)
            {
            }
        }
        private void codeTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a decode-library row (LibParama) is acted on by the command.
            (DataContext as ViewModels.MainViewModel)?.CMDSetCodeType.Execute((sender as FrameworkElement).DataContext);
        }


        /// <summary>
        /// Picks the print-preview document key from the current UI culture. Only "en-US" gets the
        /// English document, and every other culture falls to the default case.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            switch (Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "en-US":
                    PrintPreview printPreviewEn = new PrintPreview("mExportFlowDocumentEn", this.DataContext)
                    {
                        Owner = this,
                        ShowInTaskbar = false,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    printPreviewEn.ShowDialog();
                    break;
                case "zh-CN":
                default:
                    PrintPreview printPreview = new PrintPreview("mExportFlowDocument", this.DataContext)
                    {
                        Owner = this,
                        ShowInTaskbar = false,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    printPreview.ShowDialog();
                    break;
            }
        }

        /// <summary>
        /// Preview event, so it runs before the tree handles the press. It finds the TreeViewItem
        /// that contains the pressed element.
        /// </summary>
        private void MTreeView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = null;
            // Starts from the element under the pointer. The loop moves to the parent before
            // testing, so a press whose original source is itself a TreeViewItem is matched at an
            // outer item, not at itself.
            DependencyObject dep = e.OriginalSource as DependencyObject;
            if (dep == null)
                return;
            do
            {
                // GetParent returns null at the root, which ends the walk with no item found.
                dep = VisualTreeHelper.GetParent(dep);
                if (dep == null)
                {
                    break;
                }
                //上一级父控件是否为TreeViewItem类型
                if (dep.GetType() == typeof(TreeViewItem))
                {
                    // The exact type is compared, so subclasses of TreeViewItem are not matched.
                    // Only the nearest matching ancestor triggers DeIniCbEnableChanged.
                    treeViewItem = (dep as TreeViewItem);
                    (this.DataContext as ViewModels.MainViewModel).DeIniCbEnableChanged();
                    break;
                }
            } while (dep != null);

            // Focusing the item moves keyboard focus onto it.
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
            }
        }

        /// <summary>
        /// Only a CheckTreeViewModel node runs the command. Other node types are ignored.
        /// </summary>
        private void checkView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Shows the code types of the selected node.
            if (e.NewValue is ViewModels.CheckTreeViewModel item) (DataContext as ViewModels.MainViewModel).CMDCodeItemChanged.Execute(item);
        }

        /// <summary>
        /// Same ancestor walk as MTreeView_PreviewMouseDown, but it calls IniCbEnableChanged and
        /// focuses nothing.
        /// </summary>
        private void checkView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = null;
            DependencyObject dep = e.OriginalSource as DependencyObject;
            if (dep == null)
                return;
            do
            {
                dep = VisualTreeHelper.GetParent(dep);
                if (dep == null)
                    return;
                //上一级父控件是否为TreeViewItem类型
                if (dep.GetType() == typeof(TreeViewItem))
                {
                    treeViewItem = (dep as TreeViewItem);
                    (this.DataContext as ViewModels.MainViewModel).IniCbEnableChanged();
                    break;
                }
            } while (dep != null);

        }

        /// <summary>
        /// Closing this way still passes through Window_Closing and its confirmation.
        /// </summary>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A box that is already checked swallows the left press, so it cannot be unchecked with
        /// the mouse. An unchecked box still toggles normally.
        /// </summary>
        private void CheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (((sender as CheckBox).IsChecked) == true)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Pushes the text to its source only when it is a complete hex byte string whose bytes are
        /// all at most 127. For example, "417F" is pushed and "4180" is not.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var bind = (sender as TextBox).GetBindingExpression(TextBox.TextProperty);
            // Up to 32 hex digits, so at most 16 bytes. An empty string also matches and is
            // pushed.
            string pattern = @"^[0-9a-fA-F]{0,32}$";
            // An odd length means a byte is half typed, so nothing is pushed until the next digit
            // arrives.
            if ((sender as TextBox).Text.Length % 2 == 0)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch((sender as TextBox).Text, pattern))
                {
                    bool valid = true;
                    // Each two-character pair is parsed as one byte.
                    for (int i = 0; i < (sender as TextBox).Text.Length / 2; i++)
                    {
                        string s16 = (sender as TextBox).Text.Substring(i * 2, 2);
                        int n10 = byte.Parse(s16, System.Globalization.NumberStyles.HexNumber);
                        if (n10 < 0 || n10 > 127)
                        {
                            valid = false;
                            break;
                        }
                    }
                    // A rejected string stays in the box without being pushed, so the source keeps
                    // its last valid value.
                    if (valid)
                        bind.UpdateSource();
                }
            }
        }

        /// <summary>
        /// Filters typed text: it blocks input at a length limit, the "|" character, and CJK
        /// ideographs, while backspace text is let through.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The limit counts the bytes that SpecialCharListHepler.stringToBytes returns for the
            // current text, not its characters.
            if (SpecialCharListHepler.stringToBytes((sender as TextBox).Text).Length >= 32)
            {
                e.Handled = true;
            }
            // Checked after the length test so that backspace is let through even when the limit
            // has been reached.
            if (e.Text == "\b")
            {
                e.Handled = false;
            }

            // The "|" character is always blocked, even after the backspace check.
            if (e.Text == "|")
            {
                e.Handled = true;
            }

            // Blocks text made only of characters in the 一–龥 range, which are CJK unified
            // ideographs.
            var regex = new System.Text.RegularExpressions.Regex(pattern: "^[一-龥]+$");
            if (regex.IsMatch((e.Text)))
                e.Handled = true;
        }

        /// <summary>
        /// Trigger-mode indexes above 2 reset both external-input combos from index 2 or higher
        /// back to 0.
        /// </summary>
        private void cbx_irqTrigMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbx_irqTrigMode.SelectedIndex > 2)
            {

                if (cbx_extInput1Enable.SelectedIndex >= 2) cbx_extInput1Enable.SelectedIndex = 0;

                if (cbx_extInput2Enable.SelectedIndex >= 2) cbx_extInput2Enable.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Allows only digit keys and backspace, and blocks a digit that would make the text exceed
        /// 256 or exceed 3 characters.
        /// </summary>
        private void IntBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                e.Handled = false;
                return;
            }

            bool? isch = null;
            //set=false:0-9
            if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {
                // isch true marks a numeric-keypad digit and false marks a top-row digit. The two
                // need different offsets below.
                isch = false;
            }
            else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                isch = true;
            }
            else
            {
                e.Handled = true;
                return;
            }
            // (int)Key.NumPad0 is 74, so subtracting 74 gives the digit. For example, NumPad7 is
            // 81 and 81 − 74 = 7.
            if (isch == true)
            {
                e.Handled = (int.Parse((sender as Xceed.Wpf.Toolkit.Primitives.InputBase).Text + ((int)e.Key - 74)) > 256
                    || ((sender as Xceed.Wpf.Toolkit.Primitives.InputBase).Text + ((int)e.Key - 74)).Length > 3);
            }
            else if (isch == false)
            {
                // (int)Key.D0 is 34. With text "25", D7 (41) gives "257", which is over 256 and is
                // blocked, while D6 gives "256", which is allowed.
                e.Handled = (int.Parse((sender as Xceed.Wpf.Toolkit.Primitives.InputBase).Text + ((int)e.Key - 34)) > 256
                      || ((sender as Xceed.Wpf.Toolkit.Primitives.InputBase).Text + ((int)e.Key - 34)).Length > 3);
            }

        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the settings dialog for image paths. The third argument is the key
        /// "GrabPathHardware".
        /// </summary>
        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            ConfigSettingWindow configSettingWindow = new ConfigSettingWindow(StaticResource.GetAppResourceByKey("ConfigSetting_ImagePathSettings"),
                                                StaticResource.GetAppResourceByKey("ConfigSetting_ImagePath"), "GrabPathHardware");
            configSettingWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            configSettingWindow.Owner = this;
            configSettingWindow.ShowDialog();
        }

        /// <summary>
        /// Same dialog as MenuItem_Click_1, with the grab-path texts and the key "GrabPath".
        /// </summary>
        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            ConfigSettingWindow configSettingWindow = new ConfigSettingWindow(StaticResource.GetAppResourceByKey("ConfigSetting_GrabPathSettings"),
                                                StaticResource.GetAppResourceByKey("ConfigSetting_GrabPath"), "GrabPath");
            configSettingWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            configSettingWindow.Owner = this;
            configSettingWindow.ShowDialog();
        }

        private void IntBox_Error(object sender, System.Windows.Controls.ValidationErrorEventArgs e)
        {

        }

        /// <summary>
        /// Runs only while the selected tab's header text contains "PLC". When a protocol is
        /// picked, it offers to set that protocol's port and sets the image binning.
        /// </summary>
        private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            if (!(this.mainTab.SelectedItem as TabItem).Header.ToString().Contains("PLC")) return;
            // RemovedItems.Count > 0 skips the first selection made at load time, so only a change
            // made by the user prompts. OMRON offers 9600, Modbus Client offers 502 and Melsec
            // offers 5000, and only when the current port differs from that value.
            if (e.RemovedItems.Count > 0 && e.AddedItems[0].ToString().Trim().Contains("OMRON") && (this.DataContext as ViewModels.MainViewModel).PLCParams.PLCPort != 9600)
            {
                if (System.Windows.MessageBox.Show($"{StaticResource.GetAppResourceByKey("msg44")}", StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    (this.DataContext as ViewModels.MainViewModel).PLCParams.PLCPort = 9600;
                }
            }
            else if (e.RemovedItems.Count > 0 && e.AddedItems[0].ToString().Trim().Contains("Modbus Client") && (this.DataContext as ViewModels.MainViewModel).PLCParams.PLCPort != 502)
            {
                // The port changes only if the user answers Yes.
                if (System.Windows.MessageBox.Show($"{StaticResource.GetAppResourceByKey("msg45")}", StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    (this.DataContext as ViewModels.MainViewModel).PLCParams.PLCPort = 502;
                }
            }
            else if (e.RemovedItems.Count > 0 && e.AddedItems[0].ToString().Trim().Contains("Melsec") && (this.DataContext as ViewModels.MainViewModel).PLCParams.PLCPort != 5000)
            {
                if (System.Windows.MessageBox.Show($"{StaticResource.GetAppResourceByKey("msg46")}", StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    (this.DataContext as ViewModels.MainViewModel).PLCParams.PLCPort = 5000;
                }
            }
            // Profinet sets binning 4. Every other case, including a first selection with nothing
            // removed, sets 1.
            if (e.RemovedItems.Count > 0 && e.AddedItems[0].ToString().Trim().Contains("Profinet"))
            {
                (this.DataContext as ViewModels.MainViewModel).ImageTranParams.TransimageBinning = 4;
            }
            else
            {
                (this.DataContext as ViewModels.MainViewModel).ImageTranParams.TransimageBinning = 1;
            }

        }

        /// <summary>
        /// Opens the popup only while LibsEnableStatus is above zero.
        /// </summary>
        private void Popup_MouseEnter(object sender, MouseEventArgs e)
        {
            if ((this.DataContext as ViewModels.MainViewModel).LibsEnableStatus > 0)
            {
                pop1.IsOpen = false;
                pop1.IsOpen = true; //一定要加这句，不然在Popup上移动鼠标会导致闪烁  
            }


        }

        /// <summary>
        /// Leaving the group box closes the popup regardless of the status.
        /// </summary>
        private void GroupBox_MouseLeave(object sender, MouseEventArgs e)
        {
            this.pop1.IsOpen = false;
        }

        /// <summary>
        /// Caps the decoded reply string at 15 characters. Once the view-model value reaches 15,
        /// every key except Delete and Backspace is swallowed, including the arrow keys.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // The length is read from the view model, so it reflects only what the binding has
            // pushed, not text that has not been committed yet.
            if ((this.DataContext as ViewModels.MainViewModel).InputParams.DecReplyString.Length >= 15 && e.Key != Key.Delete && e.Key != Key.Back)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {

            // Same 15-character cap, applied to the trigger string.
            if ((this.DataContext as ViewModels.MainViewModel).InputParams.TrigString.Length >= 15 && e.Key != Key.Delete && e.Key != Key.Back)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
            }
        }

        private void TextBox_PreviewKeyDown_2(object sender, KeyEventArgs e)
        {
            // Same 15-character cap, applied to the close-trigger string.
            if ((this.DataContext as ViewModels.MainViewModel).InputParams.CloseTrigString.Length >= 15 && e.Key != Key.Delete && e.Key != Key.Back)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Values from 1 to 19 are raised to 20. Zero, negatives and values of 20 or more are kept.
        /// Setting Value fires this handler again with 20, which passes.
        /// </summary>
        private void NumberBox_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (Convert.ToInt32(e.NewValue) > 0 && Convert.ToInt32(e.NewValue) < 20)
            {
                (sender as IntegerUpDown).Value = 20;
            }
        }

        private void IntegerUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {


        }

        /// <summary>
        /// Enter moves focus to the next control, which also lets the box commit its value.
        /// </summary>
        private void IntegerUpDown_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                (sender as IntegerUpDown).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

            }

        }

        /// <summary>
        /// Passes the netTreeView control itself as the command parameter.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModels.MainViewModel).CMDUpdataTreeViewItem.Execute(this.netTreeView);
        }

        /// <summary>
        /// Asks for confirmation. OK disconnects a connected Scanner before the window closes, and
        /// Cancel keeps the window open.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (System.Windows.MessageBox.Show(this, StaticResource.GetAppResourceByKey("msg16"), StaticResource.GetAppResourceByKey("title_Closing"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                {
                    //关闭主窗口前先断开与读码器的连接
                    ViewModels.MainViewModel mainViewModel = this.DataContext as ViewModels.MainViewModel;
                    // Disconnect is skipped when there is no view model, no Scanner, or no open
                    // connection.
                    if (mainViewModel != null && mainViewModel.Scanner != null)
                    {
                        if (mainViewModel.Scanner.IsConnect) mainViewModel.Scanner.Disconnect();
                    }
                }
            }
            else
            {
                // Setting Cancel stops the window from closing.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Computes the value a spin step would produce and writes it into the view model only when
        /// it lies within the control's Minimum and Maximum.
        /// </summary>
        private void IntegerUpDown_Spinned(object sender, SpinEventArgs e)
        {
            var ctrl = sender as Control;
            if (ctrl != null && ctrl.Name == "ExpoCtrl")
            {
                var mainview = this.DataContext as ViewModels.MainViewModel;
                // -(int)Direction*2+1 maps Increase (0) to +1 and Decrease (1) to −1. For example,
                // with Value 100 and Increment 10, Increase gives 110 and Decrease gives 90.
                if (mainview != null && (ExpoCtrl.Minimum <= ExpoCtrl.Increment * (-(int)e.Direction * 2 + 1) + ExpoCtrl.Value) && (ExpoCtrl.Maximum >= ExpoCtrl.Increment * (-(int)e.Direction * 2 + 1) + ExpoCtrl.Value))
                {
                    // The result is truncated to int before it is stored as ExposureValue.
                    mainview.ImageParams.ExposureValue = (int)(ExpoCtrl.Increment * (-(int)e.Direction * 2 + 1) + ExpoCtrl.Value);
                }
            }
            else
            {
                var fctrl = sender as Control;
                if (fctrl != null && fctrl.Name == "FocalCtrl")
                {
                    var mainview = this.DataContext as ViewModels.MainViewModel;
                    // Same bounded step, applied to the focal control.
                    if (mainview != null && (FocalCtrl.Minimum <= FocalCtrl.Increment * (-(int)e.Direction * 2 + 1) + FocalCtrl.Value) && (FocalCtrl.Maximum >= FocalCtrl.Increment * (-(int)e.Direction * 2 + 1) + FocalCtrl.Value))
                    {
                        mainview.ImageParams.FocalValue = (int)(FocalCtrl.Increment * (-(int)e.Direction * 2 + 1) + FocalCtrl.Value);
                    }
                }
                else
                {
                    var gctrl = sender as Control;
                    if (gctrl != null && gctrl.Name == "GainCtrl")
                    {
                        var mainview = this.DataContext as ViewModels.MainViewModel;
                        // Same bounded step, applied to the gain control.
                        if (mainview != null && (GainCtrl.Minimum <= GainCtrl.Increment * (-(int)e.Direction * 2 + 1) + GainCtrl.Value) && (GainCtrl.Maximum >= GainCtrl.Increment * (-(int)e.Direction * 2 + 1) + GainCtrl.Value))
                        {
                            mainview.ImageParams.GainValue = (int)(GainCtrl.Increment * (-(int)e.Direction * 2 + 1) + GainCtrl.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Caps the heart string at 63 characters, with the same Delete and Backspace exception as
        /// the other length caps.
        /// </summary>
        private void TextBox_PreviewKeyDown_3(object sender, KeyEventArgs e)
        {
            // A missing view model, missing AddParams or null string skips the check, so keys
            // pass.
            if ((this.DataContext as ViewModels.MainViewModel)?.AddParams?.HeartString == null) return;
            if ((((this.DataContext as ViewModels.MainViewModel)?.AddParams?.HeartString.Length >= 63))
                && e.Key != Key.Delete && e.Key != Key.Back)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewKeyDown_4(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Same "|" and CJK filter as TextBox_PreviewTextInput, without the byte-length limit or
        /// the backspace rule.
        /// </summary>
        private void TextBox_PreviewTextInputNew(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == "|")
            {
                e.Handled = true;
            }

            var regex = new System.Text.RegularExpressions.Regex(pattern: "^[一-龥]+$");
            if (regex.IsMatch((e.Text)))
                e.Handled = true;
        }

        /// <summary>
        /// Refuses RS485 when ConnectedDeviceType is 4. It shows a warning and puts the previous
        /// item back.
        /// </summary>
        private void cbxOutway_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is Outway outway && outway.Name == "RS485" && (this.DataContext as ViewModels.MainViewModel).ConnectedDeviceType == 4)
            {
                // Reassigning SelectedItem raises this handler again with the earlier item, which
                // passes the test unless it was also RS485.
                System.Windows.MessageBox.Show(StaticResource.GetAppResourceByKey("msg40"), StaticResource.GetAppResourceByKey("title_Warning"), MessageBoxButton.OK, MessageBoxImage.Information);
                (sender as ComboBox).SelectedItem = e.RemovedItems[0];
            }
        }

        /// <summary>
        /// Opens the update dialog only for a connected Scanner that is not previewing,
        /// auto-tuning, auto-focusing or testing.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (!(this.DataContext is ViewModels.MainViewModel) || (this.DataContext as ViewModels.MainViewModel).Scanner == null || !(this.DataContext as ViewModels.MainViewModel).Scanner.IsConnect
                || (this.DataContext as ViewModels.MainViewModel).Scanner.IsOnPreview
                || (this.DataContext as ViewModels.MainViewModel).Scanner.IsOnAutoTuning
                || (this.DataContext as ViewModels.MainViewModel).Scanner.IsOnAutoFocus
                || (this.DataContext as ViewModels.MainViewModel).Scanner.IsOnTest
                )
                return;
            // The dialog receives the current Scanner and the current item's device IP.
            UpdataView updataView = new UpdataView((this.DataContext as ViewModels.MainViewModel).Scanner, (this.DataContext as ViewModels.MainViewModel).CurrentItem.DeviceIP);
            (updataView.DataContext as ViewModels.UpdateViewModel).CbConnect += MainWindow_CbConnect;
            // CbConnect is subscribed only while the modal dialog is open and unsubscribed right
            // after ShowDialog returns.
            updataView.ShowDialog();
            (updataView.DataContext as ViewModels.UpdateViewModel).CbConnect -= MainWindow_CbConnect;
        }

        /// <summary>
        /// Reconnects on true and disconnects on false, passing null. Both run on the UI thread
        /// through the Dispatcher.
        /// </summary>
        private void MainWindow_CbConnect(bool res)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (res)
                {
                    (this.DataContext as ViewModels.MainViewModel).Connect(null);
                }
                else
                {
                    (this.DataContext as ViewModels.MainViewModel).Disconnect(null);
                }
            });

        }

        /// <summary>
        /// A double-click connects the current item only when it exists and is not yet connected.
        /// The command receives the view model itself as its parameter.
        /// </summary>
        private void netTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if ((this.DataContext as ViewModels.MainViewModel).CurrentItem == null
                || (this.DataContext as ViewModels.MainViewModel).CurrentItem.IsConnected) return;
            if ((this.DataContext as ViewModels.MainViewModel).CMDConnect.CanExecute(this.DataContext as ViewModels.MainViewModel))
            {
                (this.DataContext as ViewModels.MainViewModel).CMDConnect.Execute(this.DataContext as ViewModels.MainViewModel);
            }
        }

        /// <summary>
        /// Reapplies the language from the view model whenever this combo changes.
        /// </summary>
        private void ComboBox_SelectionChanged_2(object sender, SelectionChangedEventArgs e)
        {
            this.RadioButtonMenuItem_Checked(null, null);
        }
    }
}
