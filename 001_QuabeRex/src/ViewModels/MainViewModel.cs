/*
 * Drives the main window of a desktop tool for a networked barcode scanner. The constructor picks
 * the scanner transport and subscribes to its events. It also builds the command objects, the code
 * tree and one parameter view model per barcode type, then loads the saved device group. The
 * scanner callbacks touch WPF controls and commands only through the window's dispatcher, and they
 * depend on the shared `scanner`, `view` and `CurrentItem` state. Build the object with the
 * `MainWindow` overload, because the parameterless constructor leaves `scanner` and `view` null
 * and most members then fail.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.Win32;

using Newtonsoft.Json;

using QuabeRex.Helper;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.UserControls;
using QuabeRex.Views;

using Dornerix.Common;
using Dornerix.MiraLin.Model;

using MiraLin;




namespace QuabeRex.ViewModels
{
    internal partial class MainViewModel : ObservableObject
    {
        /// <summary>
        /// The stored setting is cast straight to the enum with no range check. The same unchecked
        /// cast happens in the `Language` setter.
        /// </summary>
        private LanguageEnum language = (LanguageEnum)StaticResource.Language;
        private int maxExpo = 10000;
        private int maxFocal = 9999;
        private int maxGain = 9999;
        private int minIntervalTime = 18;
        private int maxOnceReadNum = 36;
        private bool autoFocusEnable = true;
        private bool autoFocusGainEnable = true;
        private bool snapEnable = true;
        private bool burstEnable = true;
        /// <summary>
        /// Read from the application resources when the object is created, so the
        /// `statusBarFrameInfoText` resource must exist by then.
        /// </summary>
        private string frameInfo = Application.Current.Resources["statusBarFrameInfoText"].ToString();
        /// <summary>
        /// `fps` and `fpsCount` work as a pair inside `GetCameraAcqInfo`, where the counter decides
        /// how often the rate is recomputed.
        /// </summary>
        private Fps fps = new Fps();
        private uint fpsCount = 0;
        private bool isCanEditImage = false;
        /// <summary>
        /// The single scanner connection that this view model owns. The constructor creates it and
        /// subscribes every event handler below to it.
        /// </summary>
        private MiraLin.DornerixScanner scanner;
        private DeviceConfig OldDeviceConfig;
        public ScriptParamsViewModel ScriptParamsViewModel { get; set; } = new ScriptParamsViewModel();
        public ImageTranParams ImageTranParams { get; set; } = new ImageTranParams();
        public ImageParams ImageParams { get; set; } = new ImageParams();
        public AutoAdaptParams AutoAdaptParams { get; set; } = new AutoAdaptParams();
        public InputParams InputParams { get; set; } = new InputParams();
        public OutputParams OutputParams { get; set; } = new OutputParams();
        public DeviceConnectParams DeviceConnectParams { get; set; } = new DeviceConnectParams();
        public GeneralControlParams GeneralControlParams { get; set; } = new GeneralControlParams();
        public DecodeParams DecodeParams { get; set; } = new DecodeParams();
        public DataFormatterParams DataFormatterParams { get; set; } = new DataFormatterParams();
        public MatchParams MatchParams { get; set; } = new MatchParams();

        public DataEdit DataEdit { get; set; } = new DataEdit();
        private List<GeneralParma> keyValues = new List<GeneralParma>();
        private ObservableCollection<LibParama> libParamas = new ObservableCollection<LibParama>();
        private bool isHeartFail = false;
        /// <summary>
        /// Passed to the scanner constructor, so the encoding name in `StaticResource` must be set
        /// before this object is built.
        /// </summary>
        private Dornerix.Common.IdentifyEncodingName identifyEncodingName = new Dornerix.Common.IdentifyEncodingName { EncodingName = StaticResource.EncodingName };
        /// <summary>
        /// Default frame size of 1920 by 1080, held until other code changes it.
        /// </summary>
        private int Width = 1920;
        private int Height = 1080;
        public ROIParams curRoi = null;
        /// <summary>
        /// The window this view model drives. Setters and callbacks write to its controls directly,
        /// so it must be assigned before any of them run.
        /// </summary>
        private MainWindow view;
        public RelayCommand<object> CMDSelectedItemChanged { get; }

        /// <summary>
        /// Exposes the enum as an int for binding. Any int is accepted and raises `Language` change
        /// notification.
        /// </summary>
        public int Language
        {
            get => (int)language;
            set
            {
                language = (LanguageEnum)value;
                OnPropertyChanged("Language");
            }
        }

        public int MaxExpo
        {
            get
            {
                return maxExpo;
            }
            set
            {
                maxExpo = value;
                OnPropertyChanged("MaxExpo");
            }
        }

        public int MaxFocal
        {
            get
            {
                return maxFocal;
            }
            set
            {
                maxFocal = value;
                OnPropertyChanged("MaxFocal");
            }
        }

        public int MaxGain
        {
            get
            {
                return maxGain;
            }
            set
            {
                maxGain = value;
                OnPropertyChanged("MaxGain");
            }
        }

        public int MinIntervalTime
        {
            get
            {
                return minIntervalTime;
            }
            set
            {
                minIntervalTime = value;
                OnPropertyChanged("MinIntervalTime");
            }
        }

        public int MaxOnceReadNum
        {
            get
            {
                return maxOnceReadNum;
            }
            set
            {
                maxOnceReadNum = value;
                OnPropertyChanged("MaxOnceReadNum");
            }
        }

        public bool AutoFocusEnable
        {
            get
            {
                return autoFocusEnable;
            }
            set
            {
                autoFocusEnable = value;
                OnPropertyChanged("AutoFocusEnable");
            }
        }

        public bool AutoFocusGainEnable
        {
            get
            {
                return autoFocusGainEnable;
            }
            set
            {
                autoFocusGainEnable = value;
                OnPropertyChanged("AutoFocusGainEnable");
            }
        }

        public bool SnapEnable
        {
            get
            {
                return snapEnable;
            }
            set
            {
                snapEnable = value;
                OnPropertyChanged("SnapEnable");
            }
        }

        public bool BurstEnable
        {
            get
            {
                return burstEnable;
            }
            set
            {
                burstEnable = value;
                OnPropertyChanged("BurstEnable");
            }
        }

        /// <summary>
        /// 状态栏 其他信息
        /// </summary>
        public string FrameInfo
        {
            get
            {
                return frameInfo;
            }
            set
            {
                frameInfo = value;
                OnPropertyChanged("FrameInfo");
            }
        }

        /// <summary>
        /// 返回相机的FPS与传输帧数读取
        /// </summary>
        /// <returns></returns>
        public string GetCameraAcqInfo()
        {
            // The rate is recomputed only on every eleventh call. Calls 1 to 10 just raise the
            // counter; the 11th makes it 11, which is greater than 10, so `UpdateFps` runs and the
            // count returns to 0. Between updates, `GetFps` keeps returning the last computed
            // value.
            fpsCount++;
            if (fpsCount > 10)
            {
                fps.UpdateFps();
                fpsCount = 0;
            }
            // Argument 2 is the localized label and argument 1 the total frame count, so the text
            // looks like "FPS:12.34|<label>:500" with the rate shown to two decimals.
            string result = string.Format("FPS:{0:F2}|{2}:{1}", fps.GetFps(), fps.GetTotalFrameCount(),
                Application.Current.Resources["statusBarFrameText"]);
            return result;
        }

        /// <summary>
        /// Unlike the other properties, this setter raises no change notification. It pushes the
        /// value straight into `view.ImageDisplay.IsEnabled` instead.
        /// </summary>
        public bool IsCanEditImage
        {
            get
            {
                return isCanEditImage;
            }
            set
            {
                isCanEditImage = value;
                view.ImageDisplay.IsEnabled = isCanEditImage;
            }
        }

        private bool isEnableOnLearn;

        public bool IsEnableOnLearn
        {
            get
            {
                // Every read recomputes the flag from live scanner state: true only when a scanner
                // exists, is connected and is not auto-tuning. The stored field is overwritten, so
                // a value written through the setter lasts only until the next read.
                isEnableOnLearn = scanner != null && scanner.IsConnect == true && scanner.IsOnAutoTuning == false;
                return isEnableOnLearn;
            }
            set
            {
                // The setter matters mainly for raising `IsEnableOnLearn`, which makes bindings
                // call the getter again.
                isEnableOnLearn = value;
                OnPropertyChanged("IsEnableOnLearn");
            }
        }


        private List<CheckTreeViewModel> codeTree;
        public List<CheckTreeViewModel> CodeTree
        {
            get
            {
                return codeTree;
            }
            set
            {
                codeTree = value;
                OnPropertyChanged("CodeTree");
            }
        }

        /// <summary>
        /// 为UI提供PC时间
        /// </summary>
        public DateTime DateTime => DateTime.Now;

        public string PCVersion
        {
            get
            {

                return "V"+ Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// 读取的生成码样式
        /// </summary>
        public ImageSource Image读取
        {
            get
            {
                // Packs the read type and the current focal, gain and exposure values into one
                // pipe-separated string for `GenCodeViewModel`. Every read builds a new model, so
                // the image follows the current parameter values whenever the binding re-reads it.
                string str = $"S|451|{AutoAdaptParams.ReadType}|D|517|{ImageParams.FocalValue}|D|516|{ImageParams.GainValue}|D|515|{ImageParams.ExposureValue}";
                GenCodeViewModel model = new GenCodeViewModel(str);

                return model.Image;
            }
        }

        private System.Windows.Visibility pLCVisibility = System.Windows.Visibility.Visible;
        public System.Windows.Visibility PLCVisibility
        {
            get
            {
                return pLCVisibility;
            }
            set
            {
                pLCVisibility = value;
                OnPropertyChanged("PLCVisibility");
            }
        }
        private System.Windows.Visibility scriptVisibility = System.Windows.Visibility.Visible;
        public System.Windows.Visibility ScriptVisibility
        {
            get
            {
                return scriptVisibility;
            }
            set
            {
                scriptVisibility = value;
                OnPropertyChanged("ScriptVisibility");
            }
        }

        private Visibility functionHandshakingVisibility = Visibility.Collapsed;

        public Visibility FunctionHandshakingVisibility
        {
            get
            {
                return functionHandshakingVisibility;
            }
            set
            {
                functionHandshakingVisibility = value;
                OnPropertyChanged("FunctionHandshakingVisibility");
            }
        }

        private Visibility functionHeartbeatVisibility = Visibility.Collapsed;

        public Visibility FunctionHeartbeatVisibility
        {
            get
            {
                return functionHeartbeatVisibility;
            }
            set
            {
                functionHeartbeatVisibility = value;
                OnPropertyChanged("FunctionHeartbeatVisibility");
            }
        }

        /// <summary>
        /// Read-only access to the same scanner instance that the constructor created.
        /// </summary>
        public DornerixScanner Scanner => scanner;

        private int progressValue;
        public int ProgressValue
        {
            get
            {
                return progressValue;
            }
            set
            {
                progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }
        private List<ucCodeParamsBaseViewModel> codeParamCollection = new List<ucCodeParamsBaseViewModel>();
        /// <summary>
        /// Replaced as a whole in the constructor, one entry per barcode type. Adding items to the
        /// list raises no notification, but assigning a new list does.
        /// </summary>
        public List<ucCodeParamsBaseViewModel> CodeParamCollection { get => codeParamCollection; set { codeParamCollection = value; OnPropertyChanged("CodeParamCollection"); } }



        private ObservableCollection<CodeResult> codeCollection = new ObservableCollection<CodeResult>();
        public ObservableCollection<CodeResult> CodeCollection
        {
            get
            {
                return codeCollection;
            }
            set
            {
                codeCollection = value;
                OnPropertyChanged("CodeCollection");
            }
        }


        private ObservableCollection<NetworkAdapterInfo> networkAdapters;
        public ObservableCollection<NetworkAdapterInfo> NetworkAdapters
        {
            get
            {
                return networkAdapters;
            }
            set
            {
                networkAdapters = value;
                OnPropertyChanged("NetworkAdapters");
            }
        }

        /// <summary>
        /// Kept apart from `DeviceListfold`, which is the grouped list saved to Groupdevices.json.
        /// </summary>
        protected List<DeviceInfoModel> DevicesList = new List<DeviceInfoModel>();

        private DeviceInfoModel connectedItem;
        private DeviceInfoModel currentItem;
        public DeviceInfoModel CurrentItem
        {
            get
            {
                return currentItem;
            }
            set
            {
                currentItem = value;
                OnPropertyChanged("CurrentItem");
            }
        }


        /// <summary>
        /// Starts empty. `IniDeviceListfold` replaces it with the saved list, and add or remove
        /// calls that target this instance rewrite the file.
        /// </summary>
        protected List<DeviceInfoModel> DeviceListfold = new List<DeviceInfoModel>();
        /// <summary>
        /// Loads the saved device group from Groupdevices.json. A null or empty result leaves the
        /// current list in place. Read or parse failures are logged and never reach the caller.
        /// </summary>
        void IniDeviceListfold()
        {
            try
            {
                var dev = TextOperate.ReadText("Groupdevices.json");
                var list = JsonConvert.DeserializeObject<List<DeviceInfoModel>>(dev);
                if (list != null && list.Count > 0)
                {
                    DeviceListfold = list;
                }
            }
            catch (Exception ex)
            {
                SingleTemplate<NLogHelper>.Instance.Error(ex);
            }
        }

        /// <summary>
        /// 添加组合设备到文件夹内
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="list"></param>
        void AddDeviceToList(DeviceInfoModel dev, List<DeviceInfoModel> list)
        {
            // A null list is replaced by a new local list. The caller never sees that list, and it
            // is never the instance that gets saved.
            if(list==null)
                list = new List<DeviceInfoModel>();

            // A device counts as a duplicate when both `LocalIP` and `DeviceIP` match an entry. In
            // that case nothing is added or written.
            var index = list.FindIndex(x => x.LocalIP == dev.LocalIP && x.DeviceIP == dev.DeviceIP);
            if (index < 0)
            {
                list.Add(dev);
                // `List<T>` keeps the default object hash, so this compares identity-based hashes.
                // When `list` is `DeviceListfold` itself, the whole list is serialized and
                // Groupdevices.json is rewritten. Write failures are only logged.
                if (list.GetHashCode() == DeviceListfold.GetHashCode())
                {
                    try
                    {

                        var text = JsonConvert.SerializeObject(list);
                        TextOperate.WriteText("Groupdevices.json", text);
                    }
                    catch (Exception ex)
                    {
                        SingleTemplate<NLogHelper>.Instance.Error(ex);
                    }
                }
            }
        }

        void RemoveDeviceFormList(DeviceInfoModel dev, List<DeviceInfoModel> list)
        {
            // Mirrors `AddDeviceToList`. The IP pair match decides whether any removal and save
            // happen, and the file is rewritten when the list is `DeviceListfold`.
            var index = list.FindIndex(x => x.LocalIP == dev.LocalIP && x.DeviceIP == dev.DeviceIP);
            if (index >= 0)
            {
                list.Remove(dev);
                if (list.GetHashCode() == DeviceListfold.GetHashCode())
                {
                    try
                    {

                        var text = JsonConvert.SerializeObject(list);
                        TextOperate.WriteText("Groupdevices.json", text);
                    }
                    catch (Exception ex)
                    {
                        SingleTemplate<NLogHelper>.Instance.Error(ex);
                    }
                }
            }
        }

        /// <summary>
        /// 当前选择的网卡信息
        /// </summary>
        private CommunicationInterface selectCommunicationInterface;

        public CommunicationInterface SelectCommunicationInterface
        {
            get
            {
                return selectCommunicationInterface;
            }
            set
            {
                selectCommunicationInterface = value;
                OnPropertyChanged("SelectCommunicationInterface");
            }
        }
        private TreeViewItem selectViewItem;

        public TreeViewItem SelectViewItem
        {
            get
            {
                return selectViewItem;
            }
            set
            {
                selectViewItem = value;
                OnPropertyChanged("SelectViewItem");
            }
        }
        #region 连接管理


        /// <summary>
        /// 修改ip窗口
        /// </summary>
        protected ModfiyIPWindow modfiyIP;

        /// <summary>
        /// False while no scanner exists, as well as when the scanner reports no connection.
        /// </summary>
        public bool IsConnected => scanner != null && scanner.IsConnect == true;
        #endregion

        #region 通用参数设置

        //下载Key列表
        public List<GeneralParma> KeyValues
        {
            get =>keyValues;
            set
            {
                keyValues = value;
                OnPropertyChanged("KeyValues");
            }
        }
        #endregion

        #region 算法库授权

        //库授权列表
        public ObservableCollection<LibParama> LibParamas
        {
            get  =>libParamas;
            set
            {
                libParamas = value;
                OnPropertyChanged("LibParamas");
            }
        }

        private int libsEnableStatus = 0;

        /// <summary>
        /// Each read rebuilds a bit mask from `LibParamas`: entry i sets bit i when its `Switch` is
        /// 1. For example, switches [1, 0, 1] give bits 0 and 2, which is 5. A value written
        /// through the setter is overwritten by the next read.
        /// </summary>
        public int LibsEnableStatus
        {
            get
            {
                int result = 0;
                for (int i = 0; i < LibParamas.Count; i++)
                {
                    if (LibParamas[i].Switch == 1)
                    {
                        result |= (1 << i);
                    }
                }
                libsEnableStatus = result;

                return libsEnableStatus;
            }
            set
            {
                libsEnableStatus = value;
                OnPropertyChanged("LibsEnableStatus");
            }
        }

        #endregion
        #region 入料设置




        #endregion

        #region 出料参数

        #endregion

        #region 设备连接控制

        #endregion

        #region 通用控制参数
        protected TerminalWindow terminalWindow;
        private bool isIniTerminal;


        
        #endregion
        #region 条码类型设置
        private Visibility visibilityX5Mini;


        private RelayCommand<object> cMDAddDevice;
        private RelayCommand<object> cMDDeleteDevice;
        private RelayCommand<object> cMDOpenTerminal;
        private RelayCommand<object> cMDOpenGuide;
        private RelayCommand<object> cMDPreview;
        private RelayCommand<object> cMDReader;
        private RelayCommand<object> cMDStopPreview;
        private RelayCommand cMDDataGridClear;
        private RelayCommand<object> cMDAutoFocus;
        private RelayCommand<object> cMDAutoTune;
        private RelayCommand<object> cMDCancelAutoTune;
        private RelayCommand<object> cMDReadConfig;
        private RelayCommand<object> cMDWriteConfig;
        private RelayCommand cMDModifyIP;
        private RelayCommand cMDFoldDevices;
        private RelayCommand cMDCloseFoldDevices;
        private RelayCommand<LibParama> cMDSetLight;
        private RelayCommand<object> cMDSetImagePro;
        private RelayCommand<object> cMDSetCodeParam;

        #endregion

        #region 快速/耐久性测试
        #endregion

        #region 参数设置


        #endregion
        #region 预设置
        #endregion
        #region 码制

        #endregion

        #region 识读
        private ImageViewWindow imageViewWindow;
        private ROIParams lastRoi;
        private int camNo = 0;
        private uint? expo = null;
        private byte? gain = null;
        private byte? light = null;
        CancellationTokenSource cancellationTokenSource;
        private bool isLabel;

        #endregion
        #region 组合设置

        #endregion

        #region 传输方式设置
        #endregion

        #region 定位
        #endregion
        #region 预处理
        #endregion

        #region 数据编辑
        #endregion

        #region 多码规则设置
        private MultiBarCodeRuleWindow window;
        /// <summary>
        /// Backed by a field that is created with the object, so it is never null unless a caller
        /// assigns null. Assigning a new rule raises no notification.
        /// </summary>
        public MultiBarCodeRule MultiBarCodeRule { get => multiBarCodeRule; set => multiBarCodeRule = value; }

        private MultiBarCodeRule multiBarCodeRule = new MultiBarCodeRule();


        #endregion

        #region 系统设置

        #endregion


        #region 设备操作
        private RelayCommand cMDReboot;
        private RelayCommand cMDRestore;
        #endregion

        #region COMM/NET模式多设备管理
        private RelayCommand cMDComNetSetting;
        private RelayCommand cMDRefreshCombNetDevs;

        public ObservableCollection<CombineNetWorkDevViewModel> CombineNetList { get; set; } = new ObservableCollection<CombineNetWorkDevViewModel>();

        public CombineNetWorkModel CombineNetWorkModel { get; set; } = new CombineNetWorkModel();

        #endregion

        #region PLC

        public PLCParams PLCParams { get; set; } = new PLCParams();

        #endregion
        #region FPT上传

        public FTPParams FTPParams { get; set; } = new FTPParams();

        #endregion

        #region 附加输出

        public AddParams AddParams { get; set; } = new AddParams();

        #endregion

        #region TOF触发和高级设置

        public TOFTrigerParams TOFTrigerParams { get; set; } = new TOFTrigerParams();

        #endregion


        #region 升级工具
        private RelayCommand cMDOpenUpdataTool;

        private int connectedDeviceType = 0;

        /// <summary>
        /// Holds the codes 0, 1, 2, 4 or 8, which `Scanner_CbUpdataDevInfo` chooses from the device
        /// name.
        /// </summary>
        public int ConnectedDeviceType { get { return connectedDeviceType; }set { connectedDeviceType = value;OnPropertyChanged("ConnectedDeviceType"); } }
        #endregion


        /// <summary>
        /// Leaves `scanner` and `view` null. It exists so the window overload can chain to it and
        /// so the type can be created without a window.
        /// </summary>
        public MainViewModel()
        {
        }

        public MainViewModel(MainWindow mainWindow) : this()
        {
            // `UseLongUDP` only chooses the second constructor argument; everything else in setup
            // is the same for both transports.
            if (!StaticResource.UseLongUDP)
            {
                scanner = new DornerixScanner(identifyEncodingName, false);
            }
            else
            {
                scanner = new DornerixScanner(identifyEncodingName, true);
            }
            // `view` is assigned before the view-model cast further down, which reads
            // `view.ImageDisplay`.
            view = mainWindow;

            //Com口列表更新
            CMDSelectedItemChanged = new RelayCommand<object>(SelectedItemChanged);
            CMDUpdataTreeViewItem = new RelayCommand<TreeViewItem>(UpdataTreeViewItem, CanUpdataTreeViewItem);
            //刷新通讯设备列表命令
            CMDRefreshCommunicationInterfaceDevices = new RelayCommand<object>(RefreshCommunicationInterfaceDevices, CanRefreshCommunicationInterfaceDevices);
            //连接命令
            CMDConnect = new RelayCommand<object>(Connect, CanConnect);
            //断开命令
            CMDDisconnect = new RelayCommand<object>(Disconnect, CanDisconnect);
            //自刷新
            CommandManager.RequerySuggested += CommandManager_RequerySuggested;
            //绑定相机 拍摄事件到图像显示
            scanner.ReceiveImageDataEvent += Scanner_ReceiveImageDataEvent;

            // Each handler is attached exactly once, here. A second subscription on the same
            // scanner would run each callback twice.
            scanner.ReceiveFocalDistanceEvent += Scanner_ReceiveFocalDistanceEvent;

            scanner.ReceiveTuneResultEvent += Scanner_ReceiveTuneResultEvent;

            scanner.ReceiveStopTuneResultEvent += Scanner_ReceiveStopTuneResultEvent;

            scanner.SendMessageEvent += Scanner_SendMessageEvent;

            scanner.ReceiveMessageEvent += Scanner_ReceiveMessageEvent;

            scanner.LogEvent += Scanner_LogEvent;

            scanner.ReceiveCodeDataEvent += Scanner_ReceiveCodeDataEvent;

            scanner.ReceiveOnlyImageDataEvent += Scanner_ReceiveOnlyImageDataEvent;

            scanner.CbMessageTerminalEvent += Scanner_CbMessageTerminalEvent;
            scanner.CbUpdataDevInfo += Scanner_CbUpdataDevInfo;
            scanner.CbDeviceHeart += Scanner_CbDeviceHeart;
            scanner.CbPreviewState += Scanner_CbPreviewState;
            scanner.CbTestState += Scanner_CbTestState;
            ((view.ImageDisplay.DataContext) as HalconObjViewModel).CbOnROIChanged += MainViewModel_CbOnROIChanged;

            // The code tree is built after the scanner wiring, so a callback that fires during
            // setup already has the tree's collections in place.
            IniCodeTree();


            CodeParamCollection = new List<ucCodeParamsBaseViewModel>();
            // One parameter view model per key in `StaticResource.BarCodeType`, in that
            // collection's enumeration order. Each model's enable change is routed to
            // `Vm_CbEnableChanged`.
            foreach (var item in StaticResource.BarCodeType)
            {
                var vm = new ucCodeParamsBaseViewModel(item.Key);
                vm.CbEnableChanged += Vm_CbEnableChanged;
                CodeParamCollection.Add(vm);
            }

            // Runs last, so any saved device group replaces the empty `DeviceListfold` only after
            // the rest of setup has finished.
            IniDeviceListfold();
        }

        /// <summary>
        /// Writes the received device info to the console and nothing else.
        /// </summary>
        private void Scanner_CbPowerOn(DEVICE_INFO dev)
        {
            Console.WriteLine(dev);
        }

        /// <summary>
        /// Reruns the requery handler on the UI thread with null sender and arguments, so commands
        /// re-evaluate their enabled state after a test state change. Both callback values are
        /// ignored.
        /// </summary>
        private void Scanner_CbTestState(string arg1, bool arg2)
        {
            view.Dispatcher.Invoke(() =>
            {
                CommandManager_RequerySuggested(null, null);
            });
        }

        /// <summary>
        /// A preview state change only refreshes whether the preview and stop-preview commands can
        /// run. The values passed in are not read.
        /// </summary>
        private void Scanner_CbPreviewState(string arg1, bool arg2)
        {
            view.Dispatcher.Invoke((Action)(() =>
            {
                CMDPreview.NotifyCanExecuteChanged();
                CMDStopPreview.NotifyCanExecuteChanged();
            }));
        }

        /// <summary>
        /// A successful heartbeat clears `isHeartFail`. A failed one is logged, and the UI is then
        /// refreshed in one of two ways.
        /// </summary>
        private void Scanner_CbDeviceHeart(string arg1, bool isheart)
        {
            if (isheart)
            {
                isHeartFail = false;
            }
            else
            {
                SingleTemplate<NLogHelper>.Instance.Error($"MainViewModel.Scanner_CbDeviceHeartFail:心跳失败");
                // While previewing, the stop-preview command runs synchronously on the UI thread
                // with the play/pause button as its parameter. Otherwise, only the connect and
                // disconnect commands re-check whether they can run.
                if (scanner.IsOnPreview)
                {
                    view.Dispatcher.Invoke(new Action(() =>
                    {
                        CMDStopPreview.Execute(view.btnPlayPause);
                    }));
                }
                else
                {
                    view.Dispatcher.Invoke(new Action(() =>
                    {
                        CMDConnect.NotifyCanExecuteChanged();
                        CMDDisconnect.NotifyCanExecuteChanged();

                    }));
                }
            }



        }

        /// <summary>
        /// Requires `CurrentItem` to be set, since it is dereferenced before the connection check.
        /// Fields are copied into `CurrentItem.Device` right away on the calling thread. The text
        /// boxes are then filled later, through an asynchronous dispatcher call.
        /// </summary>
        private void Scanner_CbUpdataDevInfo(DEVICE_INFO obj)
        {
            if (CurrentItem.IsConnected)
            {
                CurrentItem.Device.SeriesNo = obj.SeriesNo;
                CurrentItem.Device.SystemVersion = obj.SystemVersion;
                CurrentItem.Device.DeviceName = obj.DeviceName;
                CurrentItem.Device.SoftVersion = obj.SoftVersion;
                // The version fields use `Trim()`, which removes whitespace. The name, serial
                // number, brand and MAC fields trim NUL and space characters instead.
                view.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    view.tbSystemVersion.Text = Encoding.ASCII.GetString(CurrentItem.Device.SystemVersion).Trim();
                    view.tbSoftwareVersion.Text = Encoding.ASCII.GetString(CurrentItem.Device.SoftVersion).Trim();
                    view.tbDeviceName.Text = Encoding.ASCII.GetString(CurrentItem.Device.DeviceName).Trim('\0', ' ');
                    view.tbSeriesNo.Text = Encoding.ASCII.GetString(CurrentItem.Device.SeriesNo).Trim('\0', ' ');
                    view.tbBrand.Text = Encoding.ASCII.GetString(obj.DornerixName).Trim('\0', ' ');
                    view.tbMac.Text = Encoding.ASCII.GetString(obj.DeviceMac1).Trim('\0', ' ');
                    // The order of the checks matters, because the name is tested with `Contains`.
                    // "x4promax" also contains "x4pro" and "x4", so it must come first. For
                    // example, "X4ProMax" gives 8, "X4Pro" gives 2, "X4Plus" or any other name
                    // with "x4" gives 1, "X5Mini" gives 4, and any other name gives 0.
                    if (Encoding.ASCII.GetString(CurrentItem.Device.DeviceName).Trim().ToLower().Contains("x4promax"))
                    {
                        ConnectedDeviceType = 8;
                    }
                    else if (Encoding.ASCII.GetString(CurrentItem.Device.DeviceName).Trim().ToLower().Contains("x4pro"))
                    {
                        ConnectedDeviceType = 2;
                    }
                    else if (Encoding.ASCII.GetString(CurrentItem.Device.DeviceName).Trim().ToLower().Contains("x4plus") || Encoding.ASCII.GetString(CurrentItem.Device.DeviceName).Trim().ToLower().Contains("x4"))
                    {
                        ConnectedDeviceType = 1;
                    }
                    else if (Encoding.ASCII.GetString(CurrentItem.Device.DeviceName).Trim().ToLower().Contains("x5mini"))
                    {
                        ConnectedDeviceType = 4;
                    }
                    else
                    {
                        ConnectedDeviceType = 0;
                    }
                }));
            }
        }

        #region 多设备管理

        /// <summary>
        /// 选择
        /// </summary>
        /// <param name="obj"></param>
        private void SelectedItemChanged(object obj)
        {
            // Routes a tree selection by what was selected. The node named "netTreeView" starts an
            // adapter search. A network or serial adapter becomes the selected interface. A device
            // becomes `CurrentItem`, and its adapter is then looked up.
            if (obj is TreeViewItem && (obj as TreeViewItem).Name == "netTreeView")
            {
                FindNetworkAdapters(obj);
            }
            else if (obj is NetworkAdapterInfo)
            {
                SelectCommunicationInterface = (obj as NetworkAdapterInfo);
            }
            else if (obj is SerialAdapterInfo)
            {
                SelectCommunicationInterface = (obj as SerialAdapterInfo);
            }
            else if (obj is DeviceInfoModel)
            {
                CurrentItem = obj as DeviceInfoModel;
                // Picks the first adapter in the tree whose `IPV4` equals the device's `LocalIP`.
                // If none matches, the previous interface selection stays. Items that are not
                // `NetworkAdapterInfo` give null and are skipped.
                for (int i = 0; i < view.netTreeView.Items.Count; i++)
                {
                    var v = (view.netTreeView.Items[i] as NetworkAdapterInfo);
                    if (v != null && v.IPV4 == currentItem.LocalIP)
                    {
                        SelectCommunicationInterface = v;
                        break;
                    }
                }
            }
        }
        #endregion


        #region 其他参数
        /// <summary>
        /// Shared run-time state. `curRestartNum` starts at 0 and counts against the limit of 10 in
        /// `maxReStartNum`. `changedip` starts empty, and `dataindex` and `progressStep` start at
        /// 0.
        /// </summary>
        bool grabImageflag = false;
        int maxReStartNum = 10;
        int curRestartNum = 0;

        string changedip = "";
        int dataindex = 0;

        int progressStep = 0;
        #endregion

    }
}
