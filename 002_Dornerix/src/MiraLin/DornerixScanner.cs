/*
 * Drives one networked code scanner: it finds devices by UDP search, opens a Socket_Client
 * connection, sends command words built by CommandWordTool, and turns the frames the device pushes
 * back into typed events. Outgoing commands go through SendCMD. SendCMD resets the communication
 * object's reply event and error code, sends, then blocks until the communication layer signals a
 * reply or the timeout runs out. Incoming frames arrive in Commucation_pushData. It copies the
 * parsed body, reports it through ReceiveMessageEvent, and then branches on the command word to
 * handlers for images, decoded codes, configuration JSON, focus and tuning results and single
 * parameters. Preview, focus, tuning, test and power-on flags are shared by the callbacks, the
 * command methods and the dispatcher, and IniConnect has to run before Connect or any command.
 * Discovery results sit in static lists shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dornerix.MiraLin.Model;
using Dornerix.MiraLin.Communication;
using System.Net.Sockets;
using Dornerix.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiraLin
{
    /// <summary>
    /// One instance wraps one connected device; the static members hold discovery results shared by
    /// every instance.
    /// </summary>
    public class DornerixScanner
    {
        /// <summary>
        /// Result codes returned by SendCMD and LoopSend. Zero is success and the negative values
        /// are local failures; SendCMD can also return the device's own nonzero error code, which
        /// is not among these names.
        /// </summary>
        public const int Scanner_OK = 0;
        public const int Scanner_Device_NoConnected = -1;
        public const int Scanner_Error_Fail_SendMessage = -2;
        public const int Scanner_Error_Exception_SendMessage = -3;
        public const int Scanner_Error_Fail_ReceiveMessage = -4;
        public const int Scanner_Error_Exception_LoopSendMessage = -5;
        /// <summary>
        /// Named reply codes for an IP change; ModifyIPResult holds whatever code the UDP reply
        /// actually carried, so callers compare it against these.
        /// </summary>
        public const int Udp_ModifyIP_OK = 1;
        public const int Udp_ModifyIP_IP冲突 = 32;
        public const int Udp_ModifyIP_IP设备占用 = 3;
        /// <summary>
        /// Parameter limits kept as strings in upper/lower pairs, one pair per length or count
        /// setting, so they can be shown or compared as text alongside the string-valued parameter
        /// commands.
        /// </summary>
        public const string DMLenUpper = "3116";
        public const string DMLenLower = "1";
        public const string DMModuleCntUpper = "144";
        public const string DMModuleCntLower = "8";
        public const string DMPPMUpper = "65535";
        public const string DMPPMLower = "1";
        public const string CodebarLenUpper = "60";
        public const string CodebarLenLower = "1";
        public const string Code39LenUpper = "48";
        public const string Code39LenLower = "1";
        public const string I25LenUpper = "80";
        public const string I25LenLower = "1";
        public const string Code93LenUpper = "80";
        public const string Code93LenLower = "1";
        public const string Code128LenUpper = "80";
        public const string Code128LenLower = "1";
        public const string QRLenUpper = "7089";
        public const string QRLenLower = "1";
        public const string PDFLenUpper = "2750";
        public const string PDFLenLower = "1";
        public const string MicroPDFLenUpper = "366";
        public const string MicroPDFLenLower = "1";

        #region 事件

        /// <summary>
        /// Raised by both SendCMD overloads with a readable status text and a success flag, after
        /// the send and any wait for the reply have finished.
        /// </summary>
        public event Action<string, bool> SendMessageEvent;

        /// <summary>
        /// Raised once for every pushed frame with the first two reply strings and a summary: image
        /// length for image frames, "：Null" for empty bodies, otherwise the body decoded with
        /// Encoding.Default. It runs on a thread-pool task, so handlers are not on the receive
        /// thread.
        /// </summary>
        public event Action<string, string, string> ReceiveMessageEvent;

        public event Action<string> LogEvent;

        /// <summary>
        /// Raised by HandlePicture for preview and image-push frames whose JSON produced an image.
        /// </summary>
        public event Action<ImageData> ReceiveImageDataEvent;

        /// <summary>
        /// Raised by HandleOnlyPicture with only the bitmap; ReceiveTrigerImageDataEvent is raised
        /// from the same frame with the full ImageData.
        /// </summary>
        public event Action<Image> ReceiveOnlyImageDataEvent;

        public event Action<ImageData> ReceiveTrigerImageDataEvent;

        /// <summary>
        /// Raised by HandleCode with the decoded text of a code pushed by the device.
        /// </summary>
        public event Action<string> ReceiveCodeDataEvent;

        /// <summary>
        /// Raised after a successful focus reply with the focal value parsed as an int; a parse
        /// failure is logged and the event is skipped.
        /// </summary>
        public event Action<int> ReceiveFocalDistanceEvent;

        /// <summary>
        /// Raised after a successful tuning reply, after the delayTime sleep, and only when the
        /// JSON deserialized to a non-null LearnResultLib.
        /// </summary>
        public event Action<LearnResultLib> ReceiveTuneResultEvent;

        /// <summary>
        /// Raised with true both by StopTune, which sends nothing, and when the device answers the
        /// stop-tuning command.
        /// </summary>
        public event Action<bool> ReceiveStopTuneResultEvent;

        /// <summary>
        /// Raised for rate-test frames; the flag is false for the BSTESTF test and true for the
        /// BSTESTS test.
        /// </summary>
        public event Action<string, bool> ReceiveTestRateResultEvent;

        /// <summary>
        /// Forwards the communication layer's string push unchanged, for display in a message
        /// terminal.
        /// </summary>
        public event Action<string, string> CbMessageTerminalEvent;

        /// <summary>
        /// Forwards heartbeat reports from Socket_Client with the device IP and whether a heartbeat
        /// arrived.
        /// </summary>
        public event Action<string, bool> CbDeviceHeart;

        /// <summary>
        /// Raised on a thread-pool task with a null first argument each time the communication
        /// layer reports a preview state change.
        /// </summary>
        public event Action<string, bool> CbPreviewState;

        public event Action<string, bool> CbTestState;

        /// <summary>
        /// Key/value reports from the dispatcher. The keys are Temperature, DAC, FocalDAC, LenTest,
        /// LENSADJ, Brand, SeriesNo, Mac and MFDRDID, and the values are already formatted strings.
        /// </summary>
        public event Action<string, string> CbSimpleParam;

        /// <summary>
        /// Raised for an OK reply to the FATCHID command with the command word and the fourth reply
        /// string, stripped of trailing NUL characters.
        /// </summary>
        public event Action<string, string> CbBroadTest;

        #endregion

        /// <summary>
        /// Replaced with a newly deserialized object each time a configuration reply arrives in
        /// HandleConfig; it stays null until the first one.
        /// </summary>
        private DeviceConfig deviceConfig;

        public DeviceConfig DeviceConfig
        {
            get { return deviceConfig; }
            set { deviceConfig = value; }
        }

        /// <summary>
        /// Created fresh by GetCameraParams and filled in place when the matching CFGAXXX reply
        /// contains every expected key.
        /// </summary>
        private CameraParams cameraParams;

        public CameraParams CameraParams
        {
            get { return cameraParams; }
            private set { cameraParams = value; }
        }


        /// <summary>
        /// Null until IniConnect creates a Socket_Client. Several methods cast it to Socket_Client,
        /// so they assume IniConnect has already run.
        /// </summary>
        private BaseCommucation commucation;

        public BaseCommucation Commucation
        {
            get
            {
                return commucation;
            }
        }

        /// <summary>
        /// 当前是否连接设备
        /// </summary>
        public bool IsConnect
        {
            // True only when a communication object exists and reports itself connected; before
            // IniConnect it is false rather than throwing.
            get
            {
                if (commucation != null && commucation.IsConnect)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 相机尺寸信息
        /// </summary>
        private ushort imageWidth;
        /// <summary>
        /// Parsed by IniConnect from the ASCII digits in DEVICE_INFO, so "1280" gives 1280; it is
        /// zero before the first IniConnect.
        /// </summary>
        public ushort ImageWidth
        {
            get
            {
                return imageWidth;
            }
        }

        private ushort imageHeight;
        public ushort ImageHeight
        {
            get
            {
                return imageHeight;
            }
        }

        /// <summary>
        /// Device state flags. The communication callbacks, the reply dispatcher and the start/stop
        /// methods write them, and IniConnect and Disconnect clear them all.
        /// </summary>
        private bool isOnPreview;
        private bool isOnAutoFocus;
        private bool isAutoFocusSuccess;
        private bool isOnAutoTuning;
        private bool isOnAutoTuningSuccess;
        private bool isOnStopAutoTuning;
        private bool isOnTest;

        /// <summary>
        /// Raw JSON tree of the last configuration reply, parsed from the same text as
        /// deviceConfig, so keys that DeviceConfig does not model are still reachable.
        /// </summary>
        [NonSerialized]
        public Newtonsoft.Json.Linq.JObject mJObject;

        /// <summary>
        /// Device software version and type, set from outside. GetJasonRuler compares SoftVer as a
        /// string against attribute bounds and uses DevType 1 or 3 to pick the bound set; any other
        /// DevType filters nothing.
        /// </summary>
        public string SoftVer = "";
        public string SysVer = "";
        public int DevType = 0;
        /// <summary>
        /// Per-branch switch inside GetJasonRuler; the private isParamsVerCtrl below has to be true
        /// as well before any filtering happens.
        /// </summary>
        public bool ParamsVerCtrl = true;
        /// <summary>
        /// Set only by the bool constructor; while false, GetJasonRuler returns null and
        /// configuration JSON is read without property filtering.
        /// </summary>
        private bool isParamsVerCtrl = false;

        /// <summary>
        /// Key of the most recent GetDRegionParmas request, stored before the command is sent.
        /// </summary>
        public string singleParamKey = "";
        /// <summary>
        /// Milliseconds the successful-tuning handler sleeps before signalling keyLearning and
        /// raising the result; StartAutoTune sets it.
        /// </summary>
        private int delayTime = 0;
        /// <summary>
        /// Signalled whenever focus or tuning ends by success, failure, a stop reply or StopTune,
        /// so a thread blocked on it wakes. Being auto-reset, each Set releases one waiter.
        /// </summary>
        public AutoResetEvent keyLearning = new AutoResetEvent(false);

        /// <summary>
        /// Detects the text encoding of decoded-code and test-rate bytes before they are turned
        /// into strings.
        /// </summary>
        private IdentifyEncodingName identifyEncoding;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DornerixScanner()
        {
            // Default setup: no UDP clients are created and version filtering stays off.
            identifyEncoding = new IdentifyEncodingName();
        }

        /// <summary>
        /// With isuselong true a UDP client is created at construction; the finalizer is the only
        /// code here that disposes it.
        /// </summary>
        public DornerixScanner(IdentifyEncodingName code, bool isuselong = false)
        {
            identifyEncoding = code;
            if (isuselong)
            {
                LongUDPClient = new UDP_Client();
            }
        }
        /// <summary>
        /// The only constructor that can switch on version-based property filtering of
        /// configuration JSON.
        /// </summary>
        public DornerixScanner(bool isParamsVerCtrl)
        {
            this.isParamsVerCtrl = isParamsVerCtrl;
        }

        private UDP_Client LongUDPClient;
        private UDP_Client UDPClient;

        public bool IsPowerOn
        {
            get { return isPowerOn; }
            set { isPowerOn = value; }
        }
        private bool isPowerOn = false;
        /// <summary>
        /// Creates the power-on listener; its callback sets isPowerOn only for notifications from
        /// the currently connected device's IP.
        /// </summary>
        public void IniPowerUDP()
        {
            UDPClient = new UDP_Client();
            UDPClient.CbNotifyPowerOn += new Action<DEVICE_INFO>(UDP_CbNotifyPowerOn);
        }
        /// <summary>
        /// Disposes the power-on listener; the field keeps its reference, and the finalizer
        /// disposes it again if it still exists then.
        /// </summary>
        public void DeiniPowerUDP()
        {
            UDPClient?.Dispose();
        }
        /// <summary>
        /// 析构函数
        /// </summary>
        ~DornerixScanner()
        {
            // The finalizer releases both UDP clients if they were created.
            LongUDPClient?.Dispose();
            UDPClient?.Dispose();
        }

        /// <summary>
        /// Turns a command string into a wire frame through CommandWordTool's explicit byte[]
        /// conversion; the default word is the device-search command used by every discovery
        /// method.
        /// </summary>
        public static byte[] CommandStringToByte(string cmdword = "SRDVICE")
        {
            CommandWordTool command = new CommandWordTool(cmdword);
            return (byte[])command;
        }

        /// <summary>
        /// UDP 指令（搜索、改IP、组网列表）发往的地址，默认为广播地址；在创建 UDP 客户端时读取
        /// </summary>
        public static string UdpTargetAddress { get; set; } = "255.255.255.255";


        /// <summary>
        /// 扫描可连接的设备
        /// </summary>
        /// <param name="DeviceList">可连接的设备列表</param>
        /// <returns>返回值说明：0-成功</returns>
        public static int Scanner_EnumDevices(ref List<DEVICE_INFO> DeviceList)
        {
            // Searches on every usable local address in turn. Each UDP client is bound to one
            // address, sends the search, and if the send succeeds stays open 800 ms while
            // UDP_CbFindDevice collects replies; then there is a 100 ms pause. The task is started
            // and waited at once, so the call blocks, about 1.8 s for two adapters. DeviceList
            // receives the static list object itself, so a later search clears the list the caller
            // holds. The return value is always 0.
            List<string> ips = Communication.NetworkAdapterHelper.GetAvailableLoaclIPs();
            //使用异步搜索
            deviceList.Clear();
            Task task = new Task(() =>
            {

                foreach (var ip in ips)
                {
                    using (UDP_Client udpClient = new UDP_Client(ip))
                    {
                        //添加回复接受事件
                        udpClient.CbFindDevice += UDP_CbFindDevice;
                        // The listening window only applies when the broadcast was sent; a failed
                        // send moves straight on to the next address.
                        if (udpClient.SendData(DornerixScanner.CommandStringToByte(), 500))
                        {
                            Thread.Sleep(800);
                        }
                    }
                    Thread.Sleep(100);
                }
            });
            task.Start();
            task.Wait();

            DeviceList = deviceList;
            return 0;
        }

        /// <summary>
        /// Compares the notifying IP with the connected Socket_Client's remote IP and sets the
        /// power-on flag on a match.
        /// </summary>
        private void UDP_CbNotifyPowerOn(DEVICE_INFO obj)
        {
            if (obj.Ip == (commucation as Socket_Client).RemoteIP)
            {
                SingleTemplate<NLogHelper>.Instance.Info("更改上电成功标识 True");
                isPowerOn = true;
            }
        }

        /// <summary>
        /// Single-address search: timeout1 is passed to SendData and timeout2 is how long the
        /// client stays open for replies. With the defaults the call blocks about 1.4 s, and it
        /// always returns 0.
        /// </summary>
        public static int Scanner_EnumDevices(string localIP, ref List<DEVICE_INFO> DeviceList, int timeout1 = 500, int timeout2 = 800)
        {
            deviceList.Clear();
            Task task = new Task(() =>
            {
                using (UDP_Client udpClient = new UDP_Client(localIP))
                {
                    //添加回复接受事件
                    udpClient.CbFindDevice += UDP_CbFindDevice;
                    if (udpClient.SendData(DornerixScanner.CommandStringToByte(), timeout1))
                    {
                        Thread.Sleep(timeout2);
                    }
                }
                Thread.Sleep(100);
            });
            task.Start();
            task.Wait();

            DeviceList = deviceList;
            return 0;
        }
        /// <summary>
        /// Static result of the last search, shared by both overloads and every instance; each
        /// reply is appended, so a device that answers twice is listed twice here.
        /// </summary>
        static List<DEVICE_INFO> deviceList = new List<DEVICE_INFO>();
        /// <summary>
        /// Adds every search reply to deviceList and its IP to OnLineDevIPs only if not already
        /// present, so OnLineDevIPs has no duplicates.
        /// </summary>
        static void UDP_CbFindDevice(DEVICE_INFO obj)
        {
            deviceList.Add(obj);
            if (!OnLineDevIPs.Contains(obj.Ip))
            {
                OnLineDevIPs.Add(obj.Ip);
            }
        }

        /// <summary>
        /// Instance handler used by UpdataOnlineState; unlike UDP_CbFindDevice it only records the
        /// IP and leaves deviceList untouched.
        /// </summary>
        private void UDP_UpdataDevice(DEVICE_INFO obj)
        {
            if (!OnLineDevIPs.Contains(obj.Ip))
            {
                OnLineDevIPs.Add(obj.Ip);
            }
        }

        /// <summary>
        /// Holds the last IP-change reply code. ModfiyIP sets it to 0xFF (255) before sending, so a
        /// value still at 255 afterwards means no reply was received.
        /// </summary>
        public static int ModifyIPResult = 255;
        /// <summary>
        /// Sends the IP-change command with cmd as payload to the device currently at oldip,
        /// through a UDP client bound to localip, and blocks until the task ends. The outcome is
        /// only in ModifyIPResult; the return value is always 0.
        /// </summary>
        public static int ModfiyIP(string localip, string oldip, string cmd)
        {
            Task task = new Task(() =>
            {

                using (UDP_Client udpClient = new UDP_Client(localip))
                {
                    // The device's current address is set on the client before the send.
                    udpClient.curIP = oldip;
                    //添加回复接受事件
                    udpClient.CbModfiyIPResult += UDP_CbModfiyIPResult;
                    ModifyIPResult = 0XFF;
                    udpClient.SendData((byte[])new CommandWordTool("CFCEIPX", cmd), 5000);
                    // Keeps the client open a further 100 ms after SendData returns so the reply
                    // handler can still fire before Dispose.
                    Thread.Sleep(100);
                }
                Thread.Sleep(100);
            });
            task.Start();
            task.Wait();

            return 0;
        }
        static void UDP_CbModfiyIPResult(int errcode)
        {
            ModifyIPResult = errcode;
        }

        /// <summary>
        /// 初始化设备，设置IP和端口
        /// </summary>
        /// <param name="dev">设备信息</param>
        public void IniConnect(DEVICE_INFO dev)
        {
            // Builds the TCP client for dev.Ip and attaches every callback before InitConnect is
            // called. It parses the image size and clears all state flags. It does not send the
            // connect command; Connect does that afterwards.
            commucation = new Socket_Client(dev.Ip);
            commucation.cbPreviewStatus += Commucation_cbPreviewStatus;
            commucation.cbAutoFocusStatus += Commucation_cbAutoFocusStatus;
            commucation.cbAutoTuningStatus += Commucation_cbAutoTuningStatus;
            commucation.cbStopAutoTuningStatus += Commucation_cbStopAutoTuningStatus;
            commucation.cbTestStatus += Commucation_cbTestStatus;
            commucation.pushData += Commucation_pushData;
            commucation.WriteLogHandler += Commucation_WriteLogHandler;
            commucation.pushDataStr += Commucation_pushDataStr;
            (commucation as Socket_Client).PushHeartIp += cbHeart;
            commucation.cbTemperature += Commucation_cbTemperature;
            (commucation as Socket_Client)?.InitConnect(false, dev.Loaclip);



            // ushort.Parse throws if the ASCII text is not a number or exceeds 65535, which leaves
            // the new connection open with the flags not yet reset.
            imageWidth = ushort.Parse(Encoding.ASCII.GetString(dev.ImageWidth));
            imageHeight = ushort.Parse(Encoding.ASCII.GetString(dev.ImageHeight));

            isAutoFocusSuccess = false;
            isOnAutoFocus = false;
            isOnAutoTuning = false;
            isOnAutoTuningSuccess = false;
            isOnPreview = false;
            isOnStopAutoTuning = false;
            isOnTest = false;
            isPowerOn = false;
        }

        /// <summary>
        /// Example: a reading of 36.5 is reported as key Temperature with value "36.5℃".
        /// </summary>
        private void Commucation_cbTemperature(Double obj)
        {
            CbSimpleParam?.Invoke("Temperature", obj + "℃");
        }

        private void Commucation_pushDataStr(string arg1, string arg2)
        {
            //追加消息到终端显示
            CbMessageTerminalEvent?.Invoke(arg1, arg2);
        }

        /// <summary>
        /// The flag is stored first, then the event is raised on a thread-pool task with a null
        /// first argument.
        /// </summary>
        private void Commucation_cbTestStatus(bool obj)
        {
            isOnTest = obj;
            Task.Run(() => CbTestState?.Invoke(null, obj));
        }

        private void Commucation_cbStopAutoTuningStatus(bool obj)
        {
            isOnStopAutoTuning = obj;
        }

        private void Commucation_cbAutoTuningStatus(bool obj)
        {
            isOnAutoTuning = obj;
        }

        private void Commucation_WriteLogHandler(string str)
        {
            LogEvent?.Invoke(str);
        }

        private void cbHeart(string ip, bool isheart)
        {
            CbDeviceHeart?.Invoke(ip, isheart);
        }

        private void Commucation_cbAutoFocusStatus(bool obj)
        {
            isOnAutoFocus = obj;
        }

        #region 状态描述

        public bool IsOnPreview
        {
            get { return isOnPreview; }
        }
        public bool IsOnAutoFocus
        {
            get { return isOnAutoFocus; }
        }
        public bool IsAutoFocusSuccess
        {
            get { return isAutoFocusSuccess; }
        }
        public bool IsOnAutoTuning
        {
            get { return isOnAutoTuning; }
        }

        public bool IsOnAutoTuningSuccess
        {
            get { return isOnAutoTuningSuccess; }
        }

        public bool IsOnStopAutoTuning
        {
            get { return isOnStopAutoTuning; }
        }

        public bool IsOnTest
        {
            get { return isOnTest; }
        }


        /// <summary>
        /// Clears only the local tuning flags; no command is sent to the device.
        /// </summary>
        public void resetTuneState()
        {
            isOnStopAutoTuning = false;
            isOnAutoTuningSuccess = false;
            isOnAutoTuning = false;
        }

        #endregion

        /// <summary>
        /// Logs the change to the console, stores the flag, and raises CbPreviewState on a
        /// thread-pool task.
        /// </summary>
        private void Commucation_cbPreviewStatus(bool obj)
        {
            Console.WriteLine("实时预览状态" + (obj ? "开" : "关"));
            isOnPreview = obj;

            Task.Run(() => CbPreviewState?.Invoke(null, obj));
        }

        /// <summary>
        /// 连接设备
        /// </summary>
        public void Connect()
        {

            // Acts only if IniConnect's transport is already connected. It sends the connect
            // command without waiting for a reply and then resumes the heartbeat; if the transport
            // is down, nothing happens.
            if (commucation.IsConnect)
            {
                commucation.SendData(DornerixScanner.CommandStringToByte("EXCONNX"));

                (commucation as Socket_Client).SuspendHeart = false;
                (commucation as Socket_Client)?.BeginHeart();

            }


        }
        /// <summary>
        /// 断开设备
        /// </summary>
        public void Disconnect()
        {
            // Suspends the heartbeat, then sends stop-tuning, stop-test and stop-preview directly
            // through SendData, so no reply is awaited, before closing. An exception is only
            // printed, and every state flag is cleared whether or not the device was reachable.
            try
            {
                if (commucation != null && commucation.IsConnect)
                {
                    (commucation as Socket_Client).SuspendHeart = true;                   

                    //先停止学习和开始测试
                    commucation.SendData(CommandStringToByte("BSQTUNE"));
                    commucation.SendData(CommandStringToByte("BSQTEST"));
                                       
                    commucation.SendData(CommandStringToByte("BSQRVIW"));                    

                    commucation.DisConnect();

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("断开设备异常");
                Console.WriteLine(ex);
            }

            isOnPreview = false;
            isAutoFocusSuccess = false;
            isOnAutoFocus = false;
            isOnAutoTuning = false;
            isOnAutoTuningSuccess = false;
            isOnStopAutoTuning = false;
            isOnTest = false;
            isPowerOn = false;
        }

        /// <summary>
        /// 开始预览
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int StartReview()
        {
            // Uses a 1000 ms reply wait; the result is SendCMD's code, and preview frames later
            // arrive through Commucation_pushData.
            int result = SendCMD("BSRVIEW", 1000);
            return result;
        }
        /// <summary>
        /// 结束预览
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int StopReview()
        {
            int result = SendCMD("BSQRVIW", 1000);
            return result;
        }

        /// <summary>
        /// 开始触发
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int StartTrigger()
        {
            // Start and stop trigger both wait up to 5000 ms for the device's reply.
            int result = SendCMD("BSLONXX", 5000);
            return result;
        }
        /// <summary>
        /// 结束触发
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int StopTrigger()
        {
            int result = SendCMD("BSLOFFX", 5000);
            return result;
        }




        /// <summary>
        /// 开始读码率测试（一维码）
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int StratTestF()
        {
            // Per-read results of this test arrive later as BSTESTF frames and are raised through
            // ReceiveTestRateResultEvent with false.
            int result = SendCMD(EnumCommandWord.BSTESTF.ToString(), 5000);
            return result;
        }

        /// <summary>
        /// 开始读码率测试（二维码）
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int StratTestS()
        {
            int result = SendCMD(EnumCommandWord.BSTESTS.ToString(), 5000);
            return result;
        }

        /// <summary>
        /// 停止读码率测试
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int StopTest()
        {
            // Waits up to 5000 ms for the stop acknowledgement; test state changes themselves are
            // reported through cbTestStatus.
            int result = SendCMD(EnumCommandWord.BSQTEST.ToString(), 5000);
            return result;
        }

        /// <summary>
        /// 请求读取配置文件
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int GetConfig()
        {
            // Allows 10000 ms for the reply. The configuration JSON itself is handled when an OK
            // reply to CFLCONF reaches HandleConfig.
            int result = SendCMD("CFLCONF", 10000);
            return result;
        }


        /// <summary>
        /// 开始自动对焦
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int StartAutoFocus()
        {
            // Clears the success flag before sending. The BSFTUNE reply counts as success only
            // while isOnAutoFocus is true, and only the communication callback sets that flag.
            isAutoFocusSuccess = false;
            int resultCode = SendCMD("BSFTUNE");
            return resultCode;
        }

        /// <summary>
        /// 开始自动学习
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int StartAutoTune(int delayTime = 0)
        {
            // delayTime is stored before sending so the tuning-success handler uses the value from
            // this call.
            this.delayTime = delayTime;
            isOnAutoTuningSuccess = false;
            int resultCode = SendCMD("BSTUNEX");
            return resultCode;
        }
        /// <summary>
        /// 修改补光灯
        /// </summary>
        /// <param name="st"></param> 
        /// <returns>返回指令返回结果</returns>
        public int ChangeLighatState(byte st)
        {
            // Example: st = 1 sends "CFSDXXX|518|1" through the same single-parameter command as
            // SetDRegionParmas.
            int resultCode = SendCMD(string.Format("CFSDXXX|{0}|{1}", "518", st));
            return resultCode;
        }

        /// <summary>
        /// 读取设备相机参数信息
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int GetCameraParams()
        {
            // Replaces cameraParams before sending, so the CFGAXXX reply fills this new object,
            // and readers see default values until it arrives.
            cameraParams = new CameraParams();

            string cmd = EnumCommandWord.CFGAXXX.ToString() + cameraParams.GetInquireCommandWordString();
            int resultCode = SendCMD(cmd, 5000);
            return resultCode;
        }

        /// <summary>
        /// 设置设备相机参数信息
        /// </summary>
        /// <param name="cameraParams">要设置的设备相机参数信息</param>
        /// <returns>返回指令返回结果</returns>
        public int SetCameraParams(CameraParams cameraParams)
        {
            // The parameter shadows the field, so the cameraParams field is not updated by this
            // call.
            string cmd = "CFSAXXX" + "|" + cameraParams.ConvertToCommandWordString();
            int resultCode = SendCMD(cmd, 5000);
            return resultCode;
        }

        /// <summary>
        /// 设置采集的码值和类型
        /// </summary>
        /// <param name="codeType">要设置的条码类型</param>
        /// <returns>返回指令返回结果</returns>
        public int SetCodeType(BarCodeType codeType)
        {
            string cmd = "CFSAXXX" + "|" + new CodeTypeSwitch(codeType).ConvertToCommandWordString();
            int resultCode = SendCMD(cmd, 5000);
            return resultCode;
        }

        /// <summary>
        /// 设置单个参数
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int SetDRegionParmas(string key, string value)
        {
            // Example: key "A" and value "B" send "CFSDXXX|A|B" and wait up to 5000 ms.
            string cmd = "CFSDXXX|" + key + "|" + value;
            int resultCode = SendCMD(cmd, 5000);
            return resultCode;
        }

        /// <summary>
        /// 读取单个参数
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int GetDRegionParmas(string key)
        {
            string cmd = "CFGDXXX|" + key;
            // The key is recorded before the send, so it is already set while the reply is
            // awaited.
            singleParamKey = key;
            int resultCode = SendCMD(cmd, 5000);
            return resultCode;
        }

        /// <summary>
        /// 设置多个参数
        /// </summary>
        /// <returns>返回指令返回结果</returns>
        public int SetComplexParmas(List<string> keys, List<string> values)
        {
            // Joins the pairs into one command: keys ["a","b"] and values ["1","2"] give
            // "CFSAXXX|a|1|b|2|". An empty key list sends "CFSAXXX|". values needs at least
            // keys.Count items or indexing throws.
            string cmd = "CFSAXXX";
            int resultCode;
            for (int i = 0; i < keys.Count; i++)
            {
                cmd = cmd + "|" + keys[i] + "|" + values[i];
            }
            cmd += "|";
            resultCode = SendCMD(cmd, 5000);
            return resultCode;
        }

        /// <summary>
        /// Entry point for every frame the device pushes. It reports the frame, drops bodyless
        /// frames except tuning, focus and lens-adjust replies, and then dispatches on the command
        /// word. Exceptions are caught and logged, so a bad frame does not escape to the
        /// communication layer.
        /// </summary>
        private void Commucation_pushData(ComStruct frameStruct)
        {
            try
            {

                // ReplyCommandBody splits the frame body into the command word, the data bytes and
                // the positional reply strings used below.
                ReplyCommandBody commTool = new ReplyCommandBody(frameStruct.body);
                long dataLen = (long)frameStruct.DataLen;
                // Data and command bytes are copied into new arrays, so the RespondData captured
                // by the tasks below keeps its own copies.
                byte[] data = commTool.Data == null ? null : new byte[commTool.Data.Length];
                if (data != null)
                    commTool.Data.CopyTo(data, 0);
                byte[] cmd = new byte[commTool.CMD.Length];
                commTool.CMD.CopyTo(cmd, 0);
                RespondData respondData = new RespondData()
                {
                    Data = data,
                    Datalen = dataLen,
                    Cmd = cmd,
                    str0 = commTool.First0String,
                    str1 = commTool.First1String,
                    str2 = commTool.First2String,
                    str3 = commTool.First3String
                };

                // Image frames are summarised by length instead of being decoded as text.
                if (Encoding.Default.GetString(cmd) == "BSRVIEW" || Encoding.Default.GetString(cmd) == "OPIMAGE")
                {
                    Task.Run(() => ReceiveMessageEvent?.Invoke(respondData.str0, respondData.str1, string.Format("：Image,Length{0}", respondData.Datalen)));
                }
                else if (data == null)
                {
                    Task.Run(() => ReceiveMessageEvent?.Invoke(respondData.str0, respondData.str1, "：Null"));
                }
                else
                {
                    Task.Run(() => ReceiveMessageEvent?.Invoke(respondData.str0, respondData.str1, Encoding.Default.GetString(data)));
                }


                // Bodyless frames stop here unless the command is one of the four whose result
                // travels in the reply strings; so from here on, data is non-null for every other
                // command.
                if (data == null && Encoding.Default.GetString(cmd) != "BSQTUNE"
                        && Encoding.Default.GetString(cmd) != "BSTUNEX"
                        && Encoding.Default.GetString(cmd) != "BSFTUNE"
                        && Encoding.Default.GetString(cmd) != "LENSADJ")
                {
                    return;
                }

                // This check is separate from the else-if chain below, so a FATCHID frame still
                // falls through the remaining comparisons.
                if (Encoding.Default.GetString(cmd) == EnumCommandWord.FATCHID.ToString())
                {
                    if (commTool.First0String == "OK")
                    {
                        CbBroadTest?.Invoke(Encoding.Default.GetString(cmd), commTool.First3String.Trim('\0'));
                    }
                }

                            
                if (Encoding.Default.GetString(cmd) == EnumCommandWord.BSRVIEW.ToString())
                {
                    // Preview images are handled only on frames marked AS; pushed images (OPIMAGE)
                    // need the RQ mark instead.
                    if (commTool.First0String == EnumCommandMark.AS.ToString())
                    {
                        HandlePicture(respondData);                        
                    }
                }
                else if (Encoding.Default.GetString(cmd) == "STTREAD")
                {
                    if (commTool.First0String == "OK")
                    {
                        double curr;
                        // A temperature that does not parse as double is silently ignored.
                        if (double.TryParse(commTool.First2String, out curr))
                        {
                            CbSimpleParam?.Invoke("Temperature", curr + "℃");
                        }
                    }
                }

                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.MFDTUNE.ToString())
                {
                    // A DAC value is reported only for an AS frame whose status string is "00".
                    if (commTool.First0String == EnumCommandMark.AS.ToString() && commTool.First2String == "00")
                    {
                        double res;
                        if (double.TryParse(commTool.First3String, out res))
                        {
                            CbSimpleParam?.Invoke("DAC", res.ToString());
                        }
                    }
                }
                else if (Encoding.Default.GetString(cmd) == "MFRDDAC")
                {
                    if (commTool.First0String == "OK")
                    {
                        CbSimpleParam?.Invoke("FocalDAC", commTool.Last0String);
                    }
                }
                else if (Encoding.Default.GetString(cmd) == "LENSXXX")
                {
                    // Lens test results are accepted with either an OK or an AS mark.
                    if (commTool.First0String == "OK" || commTool.First0String == "AS")
                    {
                        CbSimpleParam?.Invoke("LenTest", commTool.Last0String);
                    }
                }
                else if (Encoding.Default.GetString(cmd) == "LENSADJ")
                {
                    if (commTool.First0String == "AS")
                    {
                        CbSimpleParam?.Invoke("LENSADJ", commTool.First2String);
                    }
                }


                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.OPIMAGE.ToString())
                {
                    if (commTool.First0String == EnumCommandMark.RQ.ToString())
                    {
                        HandlePicture(respondData);
                    }
                }
                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.OPDECRE.ToString())
                {
                    if (commTool.First0String == EnumCommandMark.RQ.ToString())
                    {
                        HandleCode(data);
                    }
                }
                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.OPPTIMG.ToString())
                {
                    if (commTool.First0String == EnumCommandMark.RQ.ToString())
                    {
                        HandleOnlyPicture(respondData);
                    }
                }
                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.CFLCONF.ToString())
                {
                    if (commTool.First0String == "OK")
                    {
                        HandleConfig(respondData);
                    }
                }

                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.CFGSXXX.ToString())
                {
                    if (commTool.First0String == EnumCommandMark.OK.ToString())
                    {
                        // Of all CFGSXXX replies, only the one with reply strings "030" and "00"
                        // is reported, as Brand.
                        if (commTool.First2String == "030" && commTool.First3String == "00")
                        {
                            CbSimpleParam?.Invoke("Brand", commTool.Last0String);

                        }
                    }

                }
                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.CFGAXXX.ToString())
                {
                    if (commTool.First0String == EnumCommandMark.OK.ToString())
                    {

                        // The reply is applied only if every key cameraParams asks for appears in
                        // DataString; a partial reply leaves the object unchanged. cameraParams
                        // has to exist, which GetCameraParams ensures.
                        bool flag = true;

                        foreach (var curr in cameraParams.GetCommandWordStringKeys())
                        {
                            flag = flag && commTool.DataString.Contains(curr);
                        }
                        if (flag)
                        {
                            // The 4 is passed unchanged to ConvertFromCommandWordString as its
                            // starting position.
                            cameraParams.ConvertFromCommandWordString(commTool.DataString, 4);
                        }
                    }
                }
                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.CFGDXXX.ToString())
                {
                    // An OK reply to a single-parameter read is accepted with no action taken
                    // here.
                    if (commTool.First0String == EnumCommandMark.OK.ToString())
                    {
                    }
                }
                else if (Encoding.Default.GetString(cmd) == "MFRDSNO")
                {
                    if (commTool.First0String == "OK")
                    {
                        CbSimpleParam?.Invoke("SeriesNo", commTool.First3String.Trim('\0'));
                    }
                }
                else if (Encoding.Default.GetString(cmd) == "MFRDMAC")
                {
                    if (commTool.First0String == "OK")
                    {
                        CbSimpleParam?.Invoke("Mac", commTool.First3String.Trim('\0'));
                    }
                }


                else if (Encoding.Default.GetString(cmd) == "MFDRDID")
                {
                    if (commTool.First0String == "OK")
                    {
                        CbSimpleParam?.Invoke("MFDRDID", commTool.First3String.Trim('\0'));
                    }
                }

                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.BSFTUNE.ToString())
                {
                    // A focus reply with data counts only while isOnAutoFocus is set. keyLearning
                    // is signalled before the focal value is parsed and raised, so a waiting
                    // thread can wake before ReceiveFocalDistanceEvent fires.
                    if (data != null && data.Length > 0)
                    {
                        if (isOnAutoFocus)
                        {
                            isAutoFocusSuccess = true;
                            keyLearning.Set();
                            isOnAutoFocus = false;
                            string str = Encoding.UTF8.GetString(data);
                        SingleTemplate<NLogHelper>.Instance.Trace("对焦成功焦距值" + str);
                            try
                            {
                                ReceiveFocalDistanceEvent?.Invoke(int.Parse(str));
                            }
                            catch (Exception ex)
                            {
                            SingleTemplate<NLogHelper>.Instance.Error("自动对焦BSFTUNE返回错误：" + ex.Message + ex.StackTrace);
                        }
                        }

                    }
                    else
                    {
                        //异常信息反馈
                        if (commTool.First2String == "18")
                        {
                            // A bodyless reply with status "18" ends focusing as failed and still
                            // releases a waiter; any other bodyless status leaves the flags as
                            // they are.
                            isOnAutoFocus = false;                            
                            isAutoFocusSuccess = false;
                            keyLearning.Set();
                        }                        
                    }
                }
                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.BSTUNEX.ToString())
                {
                    // Status "00" with data marks tuning successful. The JSON is deserialized, the
                    // thread sleeps delayTime, and then keyLearning is signalled. Status "19"
                    // marks failure. Any other status changes nothing.
                    if (respondData.str2 == "00" && data != null)
                    {
                        //向外发送数据
                        isOnAutoTuning = false;
                        isOnAutoTuningSuccess = true;
                        Console.WriteLine(DateTime.Now.ToString() + "学习成功");
                        string jsonStr;
                        if (respondData.Data != null)
                        {
                            jsonStr = Encoding.Default.GetString(respondData.Data);
                        }
                        else
                        {
                            Console.WriteLine("commTool.Data为空");
                            jsonStr = respondData.str3;
                        }
                        JsonSerializerSettings settings = new JsonSerializerSettings()
                        {
                            NullValueHandling = NullValueHandling.Ignore,
                            Formatting = Formatting.Indented
                        };
                        // A malformed JSON body throws here, which the outer catch logs, and then
                        // keyLearning is not signalled for this frame.
                        LearnResultLib learnResult = JsonConvert.DeserializeObject<LearnResultLib>(jsonStr, settings);					
                        //添加延迟.精确延迟时间
                        Thread.Sleep(delayTime);
                        keyLearning.Set();
                        if (learnResult != null)
                            ReceiveTuneResultEvent?.Invoke(learnResult);
                    }
                    else if (respondData.str2 == "19")
                    {
                        Console.WriteLine("学习失败");
                        //反馈学习完毕
                        isOnAutoTuning = false;
                        isOnAutoTuningSuccess = false;

                        keyLearning.Set();
                    }
                }
                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.BSQTUNE.ToString())
                {
                    //停止学习
                    isOnAutoTuning = false;
                    isOnAutoTuningSuccess = false;
                    isOnStopAutoTuning = false;
                    keyLearning.Set();
                    ReceiveStopTuneResultEvent?.Invoke(true);
                }

                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.BSTESTF.ToString())
                {
                    // Data is non-null here because the guard above returns for bodyless BSTESTF
                    // frames; the encoding name is detected from the bytes and then used to decode
                    // them.
                    byte[] data_temp = respondData.Data;
                    string str = identifyEncoding.GetEncodingName(IdentifyEncoding.ToSByteArray(data_temp));
                    string str2 = Encoding.GetEncoding(str).GetString(data_temp, 0, data_temp.Length);
                    ReceiveTestRateResultEvent?.Invoke(str2, false);
                }
                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.BSTESTS.ToString())
                {
                    byte[] data_temp = respondData.Data;
                    string str = identifyEncoding.GetEncodingName(IdentifyEncoding.ToSByteArray(data_temp));
                    string str2 = Encoding.GetEncoding(str).GetString(data_temp, 0, data_temp.Length);
                    ReceiveTestRateResultEvent?.Invoke(str2, true);
                }

                else if (Encoding.Default.GetString(cmd) == EnumCommandWord.SRDVICE.ToString())
                {
                    // A device-search reply on the TCP channel is parsed into a DEVICE_INFO and
                    // raised through CbUpdataDevInfo.
                    DEVICE_INFO info = new DEVICE_INFO();
                    info.GetFromData(data.ToList<byte>());
                    CbUpdataDevInfo?.Invoke(info);
                }

                respondData.Header = null;
            }
            catch (Exception ex)
            {
                // Errors from any branch end here and are written to the console and the NLog
                // singleton.
                Console.WriteLine("DeviceMainForm.InteractUI:" + ex.Message + ex.StackTrace);
                SingleTemplate<NLogHelper>.Instance.Error(ex);
            }

        }

        /// <summary>
        /// Raised when a device-search reply arrives over the TCP connection instead of UDP.
        /// </summary>
        public event Action<DEVICE_INFO> CbUpdataDevInfo;

        /// <summary>
        /// 处理配置信息
        /// </summary>
        /// <param name="commTool"></param>
        private void HandleConfig(RespondData commTool)
        {
            // Decodes the body with Encoding.Default, deserializes it into deviceConfig, using
            // GetJasonRuler's resolver when one is returned, and parses the same text into
            // mJObject. Invalid JSON throws into the caller's catch, and then neither field
            // changes.
            string str = Encoding.Default.GetString(commTool.Data);
            JsonSerializerSettings settings = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Formatting.Indented
            };
            var jason = GetJasonRuler();
            if(jason!=null)
                    settings.ContractResolver = jason;

            deviceConfig = JsonConvert.DeserializeObject<DeviceConfig>(str, settings);

            mJObject = Newtonsoft.Json.Linq.JObject.Parse(str);
        }

        /// <summary>
        /// Builds a list of "TypeName.jsonName" entries for properties whose ParamInfoAttribute
        /// version range excludes SoftVer, and returns a LimitPropsContractResolverExtend over that
        /// list. It returns null when isParamsVerCtrl is false or when no property is excluded.
        /// SoftVer is compared with string.CompareTo, not numerically, so "1.10" sorts before
        /// "1.9".
        /// </summary>
        public Newtonsoft.Json.Serialization.IContractResolver GetJasonRuler()
        {
            if (isParamsVerCtrl)
            {
                List<string> reList = new List<string>();
                // Each config class is scanned the same way; only properties that carry a
                // ParamInfoAttribute are considered, and the entry is prefixed with the class
                // name.
                PropertyInfo[] pp = typeof(DefaultLibConfig).GetProperties();
                for (int ii = 0; ii < pp.Length; ii++)
                {
                    var jsonAttribute = pp[ii].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                    var value = pp[ii].GetCustomAttributes(typeof(ParamInfoAttribute), false).FirstOrDefault();
                    if (value != null && value is ParamInfoAttribute)
                    {
                        ParamInfoAttribute info = value as ParamInfoAttribute;
                        // DevType 1 checks the X4Pro bounds and DevType 3 checks the X4 bounds. A
                        // property is excluded when SoftVer sorts before its start bound or after
                        // its end bound; an empty bound is not checked.
                        if (DevType == 1 && ParamsVerCtrl)
                        {
                            if (!string.IsNullOrEmpty(info.X4ProSoftwareStartVersion) && (SoftVer.CompareTo(info.X4ProSoftwareStartVersion) < 0))
                            {
                                reList.Add("DefaultLibConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                            else if (!string.IsNullOrEmpty(info.X4ProSoftwareEndVersion) && (SoftVer.CompareTo(info.X4ProSoftwareEndVersion) > 0))
                            {
                                reList.Add("DefaultLibConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                        }
                        else if (DevType == 3 && ParamsVerCtrl)
                        {
                            if (!string.IsNullOrEmpty(info.X4SoftwareStartVersion) && (SoftVer.CompareTo(info.X4SoftwareStartVersion) < 0))
                            {
                                reList.Add("DefaultLibConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                            else if (!string.IsNullOrEmpty(info.X4SoftwareEndVersion) && (SoftVer.CompareTo(info.X4SoftwareEndVersion) > 0))
                            {
                                reList.Add("DefaultLibConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                        }
                    }
                }

                // Same scan for CommunityConfig properties.
                pp = typeof(CommunityConfig).GetProperties();
                for (int ii = 0; ii < pp.Length; ii++)
                {
                    var jsonAttribute = pp[ii].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                    var value = pp[ii].GetCustomAttributes(typeof(ParamInfoAttribute), false).FirstOrDefault();
                    if (value != null && value is ParamInfoAttribute)
                    {
                        ParamInfoAttribute info = value as ParamInfoAttribute;
                        if (DevType == 1 && ParamsVerCtrl)
                        {
                            if (!string.IsNullOrEmpty(info.X4ProSoftwareStartVersion) && (SoftVer.CompareTo(info.X4ProSoftwareStartVersion) < 0))
                            {
                                reList.Add("CommunityConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                            else if (!string.IsNullOrEmpty(info.X4ProSoftwareEndVersion) && (SoftVer.CompareTo(info.X4ProSoftwareEndVersion) > 0))
                            {
                                reList.Add("CommunityConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                        }
                        else if (DevType == 3 && ParamsVerCtrl)
                        {
                            if (!string.IsNullOrEmpty(info.X4SoftwareStartVersion) && (SoftVer.CompareTo(info.X4SoftwareStartVersion) < 0))
                            {
                                reList.Add("CommunityConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                            else if (!string.IsNullOrEmpty(info.X4SoftwareEndVersion) && (SoftVer.CompareTo(info.X4SoftwareEndVersion) > 0))
                            {
                                reList.Add("CommunityConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                        }
                    }
                }

                // Same scan for OperatorConfig properties.
                pp = typeof(OperatorConfig).GetProperties();
                for (int ii = 0; ii < pp.Length; ii++)
                {
                    var jsonAttribute = pp[ii].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                    var value = pp[ii].GetCustomAttributes(typeof(ParamInfoAttribute), false).FirstOrDefault();
                    if (value != null && value is ParamInfoAttribute)
                    {
                        ParamInfoAttribute info = value as ParamInfoAttribute;
                        if (DevType == 1 && ParamsVerCtrl)
                        {
                            if (!string.IsNullOrEmpty(info.X4ProSoftwareStartVersion) && (SoftVer.CompareTo(info.X4ProSoftwareStartVersion) < 0))
                            {
                                reList.Add("OperatorConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                            else if (!string.IsNullOrEmpty(info.X4ProSoftwareEndVersion) && (SoftVer.CompareTo(info.X4ProSoftwareEndVersion) > 0))
                            {
                                reList.Add("OperatorConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                        }
                        else if (DevType == 3 && ParamsVerCtrl)
                        {
                            if (!string.IsNullOrEmpty(info.X4SoftwareStartVersion) && (SoftVer.CompareTo(info.X4SoftwareStartVersion) < 0))
                            {
                                reList.Add("OperatorConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                            else if (!string.IsNullOrEmpty(info.X4SoftwareEndVersion) && (SoftVer.CompareTo(info.X4SoftwareEndVersion) > 0))
                            {
                                reList.Add("OperatorConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                        }
                    }
                }

                // Same scan for LibConfig properties.
                pp = typeof(LibConfig).GetProperties();
                for (int ii = 0; ii < pp.Length; ii++)
                {
                    var jsonAttribute = pp[ii].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();
                    var value = pp[ii].GetCustomAttributes(typeof(ParamInfoAttribute), false).FirstOrDefault();
                    if (value != null && value is ParamInfoAttribute)
                    {
                        ParamInfoAttribute info = value as ParamInfoAttribute;
                        if (DevType == 1 && ParamsVerCtrl)
                        {
                            if (!string.IsNullOrEmpty(info.X4ProSoftwareStartVersion) && (SoftVer.CompareTo(info.X4ProSoftwareStartVersion) < 0))
                            {
                                reList.Add("LibConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                            else if (!string.IsNullOrEmpty(info.X4ProSoftwareEndVersion) && (SoftVer.CompareTo(info.X4ProSoftwareEndVersion) > 0))
                            {
                                reList.Add("LibConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                        }
                        else if (DevType == 3 && ParamsVerCtrl)
                        {
                            if (!string.IsNullOrEmpty(info.X4SoftwareStartVersion) && (SoftVer.CompareTo(info.X4SoftwareStartVersion) < 0))
                            {
                                reList.Add("LibConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                            else if (!string.IsNullOrEmpty(info.X4SoftwareEndVersion) && (SoftVer.CompareTo(info.X4SoftwareEndVersion) > 0))
                            {
                                reList.Add("LibConfig." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                            }
                        }
                    }
                }

                // MultiConfig's properties are themselves config types, possibly arrays. "[]" is
                // stripped from each property type name to find the element type in the same
                // assembly, and that type's own properties are scanned, prefixed with its simple
                // name.
                pp = typeof(MultiConfig).GetProperties();
                for (int ii = 0; ii < pp.Length; ii++)
                {
                    string subTypeName = pp[ii].PropertyType.FullName.Replace("[]", string.Empty);
                    Type subType = typeof(MultiConfig).Assembly.GetType(subTypeName);

                    PropertyInfo[] ppChild = subType.GetProperties();
                    for (int jj = 0; jj < ppChild.Length; jj++)
                    {
                        var jsonAttribute = ppChild[jj].GetCustomAttributes(typeof(JsonPropertyAttribute), false).FirstOrDefault();

                        var value = ppChild[jj].GetCustomAttributes(typeof(ParamInfoAttribute), false).FirstOrDefault();
                        if (value != null && value is ParamInfoAttribute)
                        {
                            ParamInfoAttribute info = value as ParamInfoAttribute;
                            if (DevType == 1 && ParamsVerCtrl)
                            {
                                if (!string.IsNullOrEmpty(info.X4ProSoftwareStartVersion) && (SoftVer.CompareTo(info.X4ProSoftwareStartVersion) < 0))
                                {
                                    reList.Add(subType.Name.ToString() + "." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                                }
                                else if (!string.IsNullOrEmpty(info.X4ProSoftwareEndVersion) && (SoftVer.CompareTo(info.X4ProSoftwareEndVersion) > 0))
                                {
                                    reList.Add(subType.Name.ToString() + "." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                                }
                            }
                            else if (DevType == 3 && ParamsVerCtrl)
                            {
                                if (!string.IsNullOrEmpty(info.X4SoftwareStartVersion) && (SoftVer.CompareTo(info.X4SoftwareStartVersion) < 0))
                                {
                                    reList.Add(subType.Name.ToString() + "." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                                }
                                else if (!string.IsNullOrEmpty(info.X4SoftwareEndVersion) && (SoftVer.CompareTo(info.X4SoftwareEndVersion) > 0))
                                {
                                    reList.Add(subType.Name.ToString() + "." + (jsonAttribute as JsonPropertyAttribute).PropertyName);
                                }
                            }
                        }
                    }
                }


                // Returning null, rather than an empty resolver, makes HandleConfig keep
                // Json.NET's default contract resolver.
                if (reList.Count == 0)
                    return null;

                return new LimitPropsContractResolverExtend(reList.ToArray(), false);
            }
            else
                return null;
        }


        /// <summary>
        /// 处理识读信息
        /// </summary>
        /// <param name="data"></param>
        private void HandleCode(byte[] data)
        {


            // Detects the encoding name from the bytes, decodes with Encoding.GetEncoding, and
            // raises the result; the byte[] overload is the one the dispatcher calls.
            string str = identifyEncoding.GetEncodingName(IdentifyEncoding.ToSByteArray(data));
            string str2 = Encoding.GetEncoding(str).GetString(data, 0, data.Length);
            ReceiveCodeDataEvent?.Invoke(str2);
        }
        /// <summary>
        /// Same decoding as the byte[] overload, taking the bytes from a RespondData.
        /// </summary>
        private void HandleCode(RespondData commTool)
        {
            string str = identifyEncoding.GetEncodingName(IdentifyEncoding.ToSByteArray(commTool.Data));
            string str2 = Encoding.GetEncoding(str).GetString(commTool.Data, 0, commTool.Data.Length);
            ReceiveCodeDataEvent?.Invoke(str2);
        }

        /// <summary>
        /// 处理图片信息
        /// </summary>
        /// <param name="commTool"></param>
        private void HandlePicture(RespondData commTool)
        {
            // The image JSON comes from the body, or from the fourth reply string when there is no
            // body. DecoderDatas is built into an ImageData using the shared encoding detector,
            // frames without an image are dropped, and the event is raised on a thread-pool task.
            // Any exception is only printed.
            try
            {
                string str;
                if (commTool.Data == null)
                {                    
                    str = commTool.str3;
                }
                else
                {
                    str = Encoding.Default.GetString(commTool.Data);
                }

                JsonSerializerSettings settings = new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    Formatting = Formatting.Indented
                };
               
                DecoderDatas datas = JsonConvert.DeserializeObject<DecoderDatas>(str, settings);
                Console.WriteLine(datas.cam_no);
                ImageData imageData = new ImageData(datas, this.identifyEncoding);

                if (imageData.Image == null)
                    return;
                Task.Run(() => ReceiveImageDataEvent?.Invoke(imageData));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Unlike HandlePicture, this reads only the body and builds ImageData without the encoding
        /// detector, then raises two events from the same frame on separate tasks.
        /// </summary>
        private void HandleOnlyPicture(RespondData commTool)
        {
            try
            {
                string str;
                str = Encoding.Default.GetString(commTool.Data);
                JsonSerializerSettings settings = new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    Formatting = Formatting.Indented
                };
                DecoderDatas datas = JsonConvert.DeserializeObject<DecoderDatas>(str, settings);
                ImageData imageData = new ImageData(datas);

                if (imageData.Image == null)
                    return;
                Task.Run(() => ReceiveOnlyImageDataEvent?.Invoke(imageData.Image));
                Task.Run(() => ReceiveTrigerImageDataEvent?.Invoke(imageData));

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Resets the reply event and error code before sending, so a signal left from an earlier
        /// reply is not counted and a reply arriving before WaitOne is not lost. Example: sent, no
        /// reply within 5000 ms gives -4; a reply with errorCode 7 returns 7. With timeout 0
        /// nothing is awaited and the method returns Scanner_OK even when the send failed.
        /// </summary>
        public int SendCMD(string str, int timeout = 5000)
        {
            if (commucation != null && commucation.IsConnect)
            {
                if (timeout > 0)
                {
                    commucation.autoResetEventAac.Reset();
                    commucation.errorCode = 0;
                }
                bool isSend = false;
                try
                {
                    // An exception while building or sending returns -3 at once, without raising
                    // SendMessageEvent.
                    isSend = commucation.SendData(CommandStringToByte(str));
                }
                catch (Exception)
                {
                    return Scanner_Error_Exception_SendMessage;
                }
                if (timeout > 0)
                {
                    bool isReceive = commucation.autoResetEventAac.WaitOne(timeout);
                    if (isSend && isReceive)
                    {
                        if (commucation.errorCode == 0)
                        {
                            SendMessageEvent?.Invoke("Send " + str + " Sucess,received a response message succeeded", true);
                            return Scanner_OK;
                        }
                        else
                        {
                            SendMessageEvent?.Invoke(string.Format("Send {0} Sucess,received error code {1}", str, commucation.errorCode), false);
                            return (int)commucation.errorCode;
                        }
                    }
                    else if (isSend == false)
                    {
                        SendMessageEvent?.Invoke("Send " + str + " failed", false);                        
                        return Scanner_Error_Fail_SendMessage;
                    }
                    else
                    {
                        SendMessageEvent?.Invoke("Send " + str + " Sucess ,wait response timeout" , false);

                        return Scanner_Error_Fail_ReceiveMessage;
                    }
                }
                else
                {
                    if (isSend)
                    {
                        SendMessageEvent?.Invoke("Send " + str + " Sucess", true);
                    }
                    else
                    {
                        SendMessageEvent?.Invoke("Send " + str + " failed", false);
                    }
                    return Scanner_OK;
                }
            }
            else
            {
                SendMessageEvent?.Invoke("(No Connected)" + str, false);
                return Scanner_Device_NoConnected;
            }
        }

        /// <summary>
        /// Same send-and-wait rules as SendCMD(string, int), but the frame carries dt as a binary
        /// payload after the command word.
        /// </summary>
        public int SendCMD(string str, byte[] dt, int timeout = 5000)
        {
            if (commucation != null && commucation.IsConnect)
            {
                if (timeout > 0)
                {
                    commucation.autoResetEventAac.Reset();
                    commucation.errorCode = 0;
                }
                bool isSend = false;
                try
                {
                    isSend = commucation.SendData((byte[])new CommandWordTool(str, dt));
                }
                catch (Exception)
                {
                    return Scanner_Error_Exception_SendMessage;
                }
                if (timeout > 0)
                {
                    bool isReceive = commucation.autoResetEventAac.WaitOne(timeout);
                    if (isSend && isReceive)
                    {
                        if (commucation.errorCode == 0)
                        {
                            SendMessageEvent?.Invoke("Send " + str + " Sucess,received a response message succeeded", true);
                            return Scanner_OK;
                        }
                        else
                        {
                            SendMessageEvent?.Invoke(string.Format("Send {0} Sucess,received error code {1}", str, commucation.errorCode), false);
                            return (int)commucation.errorCode;
                        }
                    }
                    else if (isSend == false)
                    {
                        SendMessageEvent?.Invoke("Send " + str + " failed", false);
                        return Scanner_Error_Fail_SendMessage;
                    }
                    else
                    {
                        SendMessageEvent?.Invoke("Send " + str + " Sucess ,wait response timeout", false);
                        return Scanner_Error_Fail_ReceiveMessage;
                    }
                }
                else
                {
                    if (isSend)
                    {
                        SendMessageEvent?.Invoke("Send " + str + " Sucess", true);
                    }
                    else
                    {
                        SendMessageEvent?.Invoke("Send " + str + " failed", false);
                    }
                    return Scanner_OK;
                }
            }
            else
            {
                SendMessageEvent?.Invoke("(No Connected)" + str, false);
                return Scanner_Device_NoConnected;
            }
        }

        public int LoopSend(List<string> cmds)
        {
            try
            {

                // Each command waits up to 15000 ms. The first non-OK code is returned at once,
                // and the list is left intact with the failed command still in it.
                for (int i = 0; i < cmds.Count; i++)
                {
                    int tt = SendCMD(cmds[i], 15000);
                    if (tt != Scanner_OK
                        )
                            return tt;
                }
                // Full success clears the caller's list and returns 0; an empty list also returns
                // 0.
                cmds.Clear();
                return 0;

            }
            catch
            {
                // An exception also clears the list and returns -5.
                cmds.Clear();
                return Scanner_Error_Exception_LoopSendMessage;
            }

        }
        /// <summary>
        /// 重置设备
        /// </summary>
        /// <returns></returns>
        public bool Reset()
        {
            (commucation as Socket_Client).resetEvent.Reset();
            // The reset event is cleared first, then STRESET is sent with timeout 0, so SendCMD
            // does not wait for a reply. The result is whether Socket_Client signals the reset
            // within 5000 ms.
            SendCMD(EnumCommandWord.STRESET.ToString(), 0);
            bool flag = (commucation as Socket_Client).resetEvent.WaitOne(5000);
            return flag;
        }

        /// <summary>
        /// 是否开启推送心跳
        /// </summary>
        /// <param name="isuse"></param>
        public void SetHeart(bool isuse)
        {
            (commucation as Socket_Client).SuspendHeart = !isuse;
        }
        /// <summary>
        /// 停止当前学习
        /// </summary>
        public void StopTune()
        {
            // Updates local state and wakes a keyLearning waiter without sending any command; it
            // matches what the dispatcher does when the device confirms a stop.
            isOnAutoTuning = false;            
            isOnAutoTuningSuccess = false;
            isOnStopAutoTuning = false;
            keyLearning.Set();
            ReceiveStopTuneResultEvent?.Invoke(true);
        }

        /// <summary>
        /// Rebuilds OnLineDevIPs from scratch. The search is sent with a 2000 ms SendData timeout,
        /// replies are collected for waitTime milliseconds (200 by default), and the client is then
        /// disposed. The return value is always 0.
        /// </summary>
        public int UpdataOnlineState(int waitTime = 200, string loaclip = null)
        {
            OnLineDevIPs.Clear();
            UDP_Client udpClient;
            if (string.IsNullOrEmpty(loaclip))
                udpClient = new UDP_Client();
            else
                udpClient = new UDP_Client(loaclip);
            udpClient.CbFindDevice += UDP_UpdataDevice;
            udpClient.SendData(DornerixScanner.CommandStringToByte(), 2000);

            System.Threading.Thread.Sleep(waitTime);
            udpClient.Dispose();
            return 0;
        }
        /// <summary>
        /// Static and shared: filled by both UDP_CbFindDevice and UDP_UpdataDevice, and cleared
        /// only by UpdataOnlineState.
        /// </summary>
        public static List<string> OnLineDevIPs = new List<string>();

        /// <summary>
        /// Static list of network-group entries, refilled by UpdataCombnetDevs.
        /// </summary>
        public static List<CombineNetWorkJason> CombineNetList = new List<CombineNetWorkJason>();
        /// <summary>
        /// Same pattern as UpdataOnlineState, but sends the BSNDLIS command and collects group
        /// entries into CombineNetList for waitTime milliseconds; it always returns 0.
        /// </summary>
        public int UpdataCombnetDevs( int waitTime = 200, string loaclip = null)
        {
            CombineNetList.Clear();
            UDP_Client udpClient;
            if (string.IsNullOrEmpty(loaclip))
                udpClient = new UDP_Client();
            else
                udpClient = new UDP_Client(loaclip);
            udpClient.CbNotifyCombNetInfo += UDP_CbNotifyCombNetInfo;
            udpClient.SendData(DornerixScanner.CommandStringToByte("BSNDLIS"), 2000);

            System.Threading.Thread.Sleep(waitTime);
            udpClient.Dispose();
            return 0;
        }

        private void UDP_CbNotifyCombNetInfo(CombineNetWorkJason[] obj)
        {
            // Every array received during the listening window is appended, so several replies
            // accumulate in one list.
            CombineNetList.AddRange(obj);
        }
    }
}
