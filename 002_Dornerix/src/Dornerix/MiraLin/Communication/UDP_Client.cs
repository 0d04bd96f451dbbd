/*
 * Discovers and configures scanners over UDP. A constructor creates the socket, binds it either to
 * localPort on every interface or to ip:localPort, aims sends at broadcastPath:serverPort and
 * starts a background thread running ReceiveData. SendData resets autoResetEventAac, sends the
 * packet and waits for the receive thread to set that event when it recognises a reply, so each
 * send waits for one reply. ReceiveData decodes the command word of each accepted packet and
 * reports the result through the Cb events and errorCode; for SNTPXXX it sends a time reply
 * straight back to the device.
 */
using Newtonsoft.Json;
using Dornerix.Common;
using Dornerix.MiraLin.Model;
using Dornerix.MiraLin.Util;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Dornerix.MiraLin.Communication
{
    internal partial class UDP_Client : BaseCommucation, IDisposable
    {
        /// <summary>
        /// udp客户端
        /// </summary>
        UdpClient udpClient;

        /// <summary>
        /// InitConnect builds this from broadcastPath and serverPort; while it is null, because
        /// InitConnect failed before that step, SendData(byte[], int) returns false.
        /// </summary>
        IPEndPoint RemoteIpEndPoint;
        /// <summary>
        /// 服务器端口
        /// </summary>
        private int serverPort = 8087;


        bool stopflag;
        /// <summary>
        /// 广播地址（取自 DornerixScanner.UdpTargetAddress）
        /// </summary>
        private string broadcastPath = global::MiraLin.DornerixScanner.UdpTargetAddress;
        /// <summary>
        /// 本地端口
        /// </summary>
        private int localPort = 12355;
        /// <summary>
        /// Only stores the port; the constructor has already bound the socket, so the new value
        /// matters only if InitConnect runs again.
        /// </summary>
        public void SetPort(int port)
        {
            this.localPort = port;
        }
        /// <summary>
        /// These events are raised on the receive thread, so handlers run off the caller's thread
        /// and must marshal to a UI thread themselves; CbFindDevice can fire once for each device
        /// that answers a single SRDVICE broadcast.
        /// </summary>
        public event Action<DEVICE_INFO> CbFindDevice;
        /// <summary>
        /// Receives errorCode: 1 for OK, 32 or 3 for the matching ER replies, and 255 for any other
        /// reply.
        /// </summary>
        public event Action<int> CbModfiyIPResult;
        public event Action<DEVICE_INFO>  CbNotifyPowerOn;
        public event Action<CombineNetWorkJason[]> CbNotifyCombNetInfo;
        /// <summary>
        /// 线程对象
        /// </summary>
        Thread sd = null;

        /// <summary>
        /// 当前被修改的IP地址ip
        /// </summary>
        public string curIP = "";
        /// <summary>
        /// ReceiveData runs while this is true; only Dispose clears it.
        /// </summary>
        private bool recviceData = true;
        /// <summary>
        /// 构造函数
        /// </summary>
        public UDP_Client()
        {
            InitConnect(false);
        }
         /// <summary>
         /// 构造函数
         /// </summary>
         /// <param name="port">本地端口</param>
        public UDP_Client(int port)
        {
            this.localPort = port;
            InitConnect(false);
        }
        public UDP_Client(string localip)
        {
            // ip must be set before InitConnect, which picks the binding from it.
            this.ip = localip;

            InitConnect(false);
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="localip">本机网络IP</param>
        /// <param name="_localport">本地端口：默认为广播使用端口12355</param>
        public UDP_Client(string localip,int _localport)
        {
            ip = localip;
            localPort = _localport;
            InitConnect(false);
        }
        /// <summary>
        /// ip地址
        /// </summary>
        string ip;

        /// <summary>
        /// 初始化
        /// </summary>
        public override void InitConnect(bool flag)
        {
            // Any failure here, such as a port already in use or an ip that does not parse, is
            // swallowed; the object then has no receive thread, and if the failure came before
            // RemoteIpEndPoint was set, sends return false.
            try
            {
                if (ip != null)
                {
                    // Created unbound so that the Bind below can choose the local address.
                    udpClient = new UdpClient();
                }
                else
                {
                    // Binds to localPort on every interface; broadcast is enabled next on both
                    // paths, since a send to a broadcast address fails with a SocketException
                    // without it.
                    udpClient = new UdpClient(localPort);
                }

                //用以访问广播
                udpClient.EnableBroadcast = true;

                //本地IP和端口号
                if (ip != null)
                {
                    // Binding to ip:localPort fixes the local address and port the datagrams use.
                    IPEndPoint localEndPoint = new IPEndPoint(ip!=null?IPAddress.Parse(ip):IPAddress.Any, localPort);
                    udpClient.Client.Bind(localEndPoint);
                }

                // Sends go to broadcastPath on serverPort.
                RemoteIpEndPoint = new IPEndPoint(IPAddress.Parse(broadcastPath), serverPort);

                // The thread is started last so that ReceiveData never sees a missing socket or
                // endpoint; IsBackground lets the process exit while the thread is blocked in
                // Receive.
                sd = new Thread(new ThreadStart(ReceiveData));
                sd.IsBackground = true;
                sd.Start();
            }
            catch (Exception)
            {
            }
        }



        #region 收发函数
        /// <summary>
        /// 子线程接收数据函数
        /// </summary>
        public void ReceiveData()
        {
            // This is only a starting value for Receive, which overwrites it with each sender's
            // address; that sender becomes the device Ip and the target of the SNTPXXX reply.
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Any, serverPort);

            byte[] bytes = null;

            //死循环
            while (recviceData)   //一直侦听
            {
                try
                {

                    //接收数据
                    bytes = udpClient.Receive(ref endPoint);

                    var result = bytes.ToList();
                    // When checkData accepts the bytes, the parsed packet is read from comStruct,
                    // which is Reset after handling so the next packet starts fresh.
                    if (checkData(result))
                    {
                        var dataBody = comStruct.body;
                        ReplyCommandBody cm = new ReplyCommandBody(dataBody);
                        var replayDa = cm.Data;
                        long dlen = comStruct.DataLen;
                        var cmd = cm.CMD;
                        // The command word is compared as text against seven-letter words such as
                        // SRDVICE.
                        var str = Encoding.Default.GetString(cmd);
                        switch (str)
                        {

                            case "SRDVICE":
                                {
                                    DEVICE_INFO dffo = new DEVICE_INFO();
                                    dffo.GetFromData(replayDa.ToList());
                                    // A reply whose DeviceName is all NULs gives an empty name and
                                    // is dropped without waking the sender.
                                    var name = Encoding.ASCII.GetString(dffo.DeviceName).ToLower().TrimEnd('\0');
                                    if (dffo != null && name.Length > 0)
                                    {
                                        dffo.Ip = endPoint.Address.ToString();
                                        dffo.Loaclip = this.ip;
                                        // Set comes before the handler so that a waiting SendData
                                        // resumes even if the handler is slow; the first reply to
                                        // a broadcast ends the wait, and later replies only raise
                                        // events.
                                        autoResetEventAac.Set();
                                        this.CbFindDevice?.Invoke(dffo);
                                    }
                                }

                                break;
                            case "CFCEIPX":
                                {
                                    string ipaddress = endPoint.Address.ToString();
                                    // Only replies from curIP count, so the caller must set curIP
                                    // to the device being changed before sending CFCEIPX; other
                                    // replies are discarded, and the sender waits out its full
                                    // timeout.
                                    if (curIP != endPoint.Address.ToString())
                                    {
                                        comStruct.Reset();
                                        continue;
                                    }
                                    else
                                        this.errorCode = 255;
                                    if (cm.First0String == "OK")
                                    {
                                        this.errorCode = 1;

                                        autoResetEventAac.Set();
                                        Console.WriteLine("打开阻塞" + this.errorCode.ToString());
                                        CbModfiyIPResult?.Invoke(this.errorCode);
                                    }
                                    else if (cm.First0String == "ER" && cm.First2String == "32")
                                    {
                                        // byte.Parse turns "32" into 32 here and "03" into 3 in
                                        // the next branch.
                                        this.errorCode = byte.Parse(cm.First2String);
                                        autoResetEventAac.Set();
                                        Console.WriteLine("打开阻塞" + this.errorCode.ToString());
                                        CbModfiyIPResult?.Invoke(this.errorCode);

                                    }
                                    else if (cm.First0String == "ER" && cm.First2String == "03")
                                    {
                                        this.errorCode = byte.Parse(cm.First2String);
                                        autoResetEventAac.Set();
                                        Console.WriteLine("打开阻塞" + this.errorCode.ToString());
                                        CbModfiyIPResult?.Invoke(this.errorCode);

                                    }
                                    else
                                    {
                                        this.errorCode = 255;
                                        autoResetEventAac.Set();
                                        Console.WriteLine("打开阻塞" + this.errorCode.ToString());
                                        CbModfiyIPResult?.Invoke(this.errorCode);
                                    }
                                }
                                break;
                            case "BSNDLIS":
                                {

                                    var strJosn = cm.First3String;
                                    var ser = new JsonSerializerSettings
                                    {
                                        NullValueHandling = NullValueHandling.Ignore,
                                        Formatting = Newtonsoft.Json.Formatting.Indented
                                    };
                                    // Empty JSON, or JSON that deserializes to null, drops the
                                    // packet without setting the event, so the sender waits out
                                    // its timeout.
                                    if (string.IsNullOrEmpty(strJosn))
                                    {
                                        comStruct.Reset();
                                        continue;
                                    }

                                    CombineNetWorkInfo jaosnResult = JsonConvert.DeserializeObject<CombineNetWorkInfo>(strJosn, ser);//json转换
                                    if (jaosnResult == null)
                                    {
                                        comStruct.Reset();
                                        continue;
                                    }
                                    var cnw = jaosnResult.data;
                                    // Here the handlers run before Set, so a waiting SendData
                                    // resumes only after they return.
                                    CbNotifyCombNetInfo?.Invoke(cnw);
                                    autoResetEventAac.Set();

                                }
                                break;
                            // A device sends this on its own, not in reply to any UDPSendCmd; it
                            // is parsed like SRDVICE but reported through CbNotifyPowerOn.
                            case "SDPOBRD":
                                {
                                    DEVICE_INFO dffo = new DEVICE_INFO();
                                    dffo.GetFromData(replayDa.ToList());
                                    var name = Encoding.ASCII.GetString(dffo.DeviceName).ToLower().TrimEnd('\0');
                                    if (dffo != null && name.Length > 0)
                                    {
                                        dffo.Ip = endPoint.Address.ToString();
                                        dffo.Loaclip = this.ip;
                                        autoResetEventAac.Set();
                                        this.CbNotifyPowerOn?.Invoke(dffo);
                                        Console.WriteLine("SDPOBRD:"+dffo?.ToString());
                                    }
                                }
                                break;
                            case "SNTPXXX":
                                if (cm.First0String == "OK")
                                {
                                    string ipaddress = endPoint.Address.ToString();
                                    SingleTemplate<NLogHelper>.Instance.Info("收到SNTPXXX,从IP:" + ipaddress + "端口:" + endPoint.Port.ToString());
                                // The packet's constructor takes the transmit time at this moment.
                                NTP_Packet np = new NTP_Packet();

                                    var nspByteArray = DataHelper.StructureToByteArray(np);
                                SingleTemplate<NLogHelper>.Instance.Info("返回数组长度" + nspByteArray.Length.ToString()+";"+np.txTm_s.ToString());
                                    // Replies go straight back to the requesting device without
                                    // changing the send target used by later calls.
                                    SingleTemplate<NLogHelper>.Instance.Info("准备发给" + endPoint.ToString());
                                    // The reply is sent directly without waiting, so this receive
                                    // thread keeps reading packets.
                                    var sntpData = (byte[])new CommandWordTool("SNTPXXX", nspByteArray);
                                    // Sent to the requesting endpoint; this branch never sets
                                    // autoResetEventAac, so a SendData for SNTPXXX waits out its
                                    // full timeout.
                                    var sendResult = udpClient.Send(sntpData, sntpData.Length, endPoint);
                                }
                                else
                                {
                                    SingleTemplate<NLogHelper>.Instance.Info(cm.DataString);
                                }
                                break;
                            default:
                                break;
                        }
                        // Both cases Reset and continue, so every accepted packet, whether its
                        // command word is known or not, clears comStruct and skips the 50 ms sleep
                        // below.
                        switch (cm.First0String)
                        {

                            case "OK":

                                comStruct.Reset();
                                continue;

                            default:

                                comStruct.Reset();
                                continue;
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception)
                {
                }
                // Reached only when checkData rejects the bytes or an exception was caught, which
                // keeps a failing socket from spinning the loop.
                Thread.Sleep(50);

            }
        }


        public override bool SendData(byte[] db = null)
        {

            // Waits up to 5000 ms for a reply.
            return SendData(db, 5000);
        }

        /// <summary>
        /// Returns true once the datagram is sent, whether or not a reply arrives before overTime;
        /// an overTime of 0 or less skips the wait. Without a socket nothing is sent and false is
        /// returned.
        /// </summary>
        public bool SendData(byte[] db = null,int overTime=5000)
        {
            try
            {
                // A null db sends nothing and still returns true.
                if (db != null && RemoteIpEndPoint == null)
                    return false;
                if (db != null && RemoteIpEndPoint != null)
                {
                    // Reset comes before sending so that a Set left by an earlier or unsolicited
                    // packet cannot end this wait early.
                    autoResetEventAac.Reset();
                    //开始发送
                    udpClient.Send(db, db.Length, RemoteIpEndPoint);
                    // The result of WaitOne is discarded; callers learn the outcome from errorCode
                    // or the events.
                    if(overTime>0)
                    autoResetEventAac.WaitOne(overTime);
                }
                return true;
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Builds the command-word packet for type and sends it with a 5000 ms wait; only CFCEIPX
        /// and SNTPXXX carry datas, and user_defined uses user_definedCmd itself as the command
        /// word.
        /// </summary>
        public bool SendData(UDPSendCmd type, string user_definedCmd = null, byte[] datas = null)
        {
            byte[] sendData = null;
            switch (type)
            {


                case UDPSendCmd.SRDVICE:
                    sendData = (byte[])new CommandWordTool("SRDVICE");
                    break;

                case UDPSendCmd.BSNDLIS:
                    sendData = (byte[])new CommandWordTool("BSNDLIS");
                    break;
                case UDPSendCmd.CFCEIPX:
                    sendData = (byte[])new CommandWordTool("CFCEIPX", datas);
                    break;
                case UDPSendCmd.user_defined:
                    sendData = (byte[])new CommandWordTool(user_definedCmd);
                    break;
                case UDPSendCmd.SNTPXXX:
                    sendData = (byte[])new CommandWordTool("SNTPXXX", datas);
                    break;
                // Values outside the enum are rejected before anything is sent.
                default:
                    return false;
            }
            return SendData(sendData, 5000);
        }


        #endregion

    }

}
