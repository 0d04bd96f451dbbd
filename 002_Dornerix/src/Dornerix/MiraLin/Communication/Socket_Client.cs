/*
 * Keeps one TCP connection to the device at remoteIp on port 8087 and checks it with heartbeats.
 * InitConnect opens the socket through Reconnect and, once connected, starts ReciveData, which
 * queues each received chunk in receiveQueue for the ParseData thread. BeginHeart runs a separate
 * thread that sends EXHTBTX frames and waits on autoResetEventAac_heart, which the reader sets
 * when it sees the heartbeat reply; PushHeartIp reports the outcome. DisConnect closes the socket
 * and clears enableThread, which ends all three loops.
 */
using Dornerix.Common;
using Dornerix.MiraLin.Util;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Dornerix.MiraLin.Communication
{
    class Socket_Client : BaseCommucation
    {
        string remoteIp;

        public string RemoteIP
        {
            get { return remoteIp; }
        }
        long successSendCMDTime;
        /// <summary>
        /// Raised with remoteIp and true when a heartbeat frame is written, and with false after
        /// three heartbeat failures in a row.
        /// </summary>
        public event Action<string, bool> PushHeartIp;
        TcpClient tcpClient = null;
        NetworkStream networkStream = null;
        IPEndPoint iPEndPoint = null;
        string localIp = "";
        int port = 8087;
        string InstanceName = "";
        /// <summary>
        /// The reader thread sets this when a heartbeat reply arrives and the heartbeat thread
        /// waits on it. Because it resets automatically, one reply releases one wait.
        /// </summary>
        AutoResetEvent autoResetEventAac_heart = new AutoResetEvent(false);
        Thread threadListenHeart = null;
        /// <summary>
        /// The loop also needs enableThread from the base class. Clearing either one ends the
        /// heartbeat thread; BeginHeart starts a new one once it has ended.
        /// </summary>
        bool enableHeartThread = true;
        /// <summary>
        /// Pauses sending without ending the thread; three failures or DisConnect clear it.
        /// </summary>
        bool startHeart = false;
        /// <summary>
        /// While set, SendData writes the same bytes but also counts and logs each packet with its
        /// length.
        /// </summary>
        public bool FireWarmGradeFlag = false;
        int tcount = 0;
        public Socket_Client(string ip)
        {
            this.remoteIp = ip;
        }

        /// <summary>
        /// Starts the thread when none is running. Later calls resume heartbeats on the existing
        /// thread.
        /// </summary>
        public void BeginHeart()
        {
            if (this.threadListenHeart == null || !this.threadListenHeart.IsAlive)
            {
                this.enableHeartThread = true;
                startHeart = true;
                heartCountFail = 0;
                threadListenHeart = new Thread(listenHeart);
                threadListenHeart.IsBackground = true;
                threadListenHeart.Start();
            }
            else
            {
                heartCountFail = 0;
                startHeart = true;
            }
        }

        /// <summary>
        /// Each round resets the event, sends a heartbeat and waits up to 5 s for the reply. A
        /// reply clears the failure count and the next beat follows 2.5 s later; a miss retries
        /// after 10 ms. Example: with no replies, three misses take about 15 s. Then PushHeartIp
        /// reports false, the count returns to 0 and the loop idles in 500 ms steps until
        /// BeginHeart. If SendData fails there is no wait, so the three failures come within a few
        /// tens of milliseconds.
        /// </summary>
        private void listenHeart()
        {
            while (this.enableThread && this.enableHeartThread)
            {
                if (startHeart == false)
                {
                    Thread.Sleep(500);
                    continue;
                }
                // SuspendHeart skips beats while set and leaves the failure count as it is.
                if (SuspendHeart)
                {
                    Thread.Sleep(500);
                    continue;
                }
                try
                {
                    SingleTemplate<NLogHelper>.Instance.Trace("发送心跳指令:EXHTBTX");
                    byte[] data = new CommandWordTool(EnumCommandWord.EXHTBTX.ToString());
                    // Reset before sending, so a reply left over from an earlier round cannot
                    // satisfy this wait.
                    autoResetEventAac_heart.Reset();
                    bool b = SendData(data);
                    var flag = false;
                    if (b)
                    {
                        int t = 5000;
                        flag = autoResetEventAac_heart.WaitOne(t);
                        SingleTemplate<NLogHelper>.Instance.Trace(DateTime.Now.ToString() + " :心跳成功");
                        System.Console.WriteLine(DateTime.Now.ToString() + " :心跳成功");
                        // This fires as soon as the write succeeds, before the wait result is
                        // checked; a missed reply still counts as a failure below.
                        PushHeartIp?.Invoke(remoteIp, true);
                    }
                    if (!flag)
                    {
                        heartCountFail++;
                        if (heartCountFail >= 3)
                        {
                            WriteLog("*****************心跳失败***************" + heartCountFail.ToString());
                            PushHeartIp?.Invoke(remoteIp, false);
                            heartCountFail = 0;
                            startHeart = false;
                        }
                        else
                        {
                            WriteLog("*****************心跳失败***************" + heartCountFail.ToString());
                            Thread.Sleep(10);
                        }
                        continue;
                    }
                    else
                    {
                        heartCountFail = 0;
                        Thread.Sleep(2500);
                    }
                }
                catch (Exception ex)
                {
                    WriteLog("listenHeart 心跳异常：" + ex.Message + ex.StackTrace);
                    Thread.Sleep(2500);
                }

            }
        }

        /// <summary>
        /// When localIP is given, the socket binds to it with port 0 and the system chooses the
        /// port. The reader and parser threads start only if the socket is connected about 50 ms
        /// after Reconnect returns; otherwise the client is closed and IsConnect stays false.
        /// </summary>
        public override void InitConnect(bool flag = false, string localIP = null)
        {
            try
            {
                IsConnect = false;
                if (localIP == null)
                {
                    this.tcpClient = new TcpClient();
                }
                else
                {
                    IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Parse(localIP), 0);
                    this.tcpClient = new TcpClient(localEndPoint);
                }
                this.tcpClient.ReceiveBufferSize = 20480;
                this.tcpClient.SendBufferSize = 20480;
                Reconnect();
                Thread.Sleep(50);
                if (tcpClient.Connected)
                {
                    IsConnect = true;
                    // A write that blocks longer than 5 s throws, and SendData turns that into
                    // false with IsConnect = false.
                    this.networkStream.WriteTimeout = 5000;
                    enableThread = true;
                    readData = new Thread(() => { ReciveData(); })
                    {
                        IsBackground = true
                    };
                    readData.Start();
                    analysisData = new Thread(ParseData);
                    analysisData.IsBackground = true;
                    analysisData.Start();
                }
                else
                {
                    WriteLog("TCP连接时:TcpClient.Connected=false");
                    IsConnect = false;
                    this.tcpClient.Close();
                }

            }
            catch (Exception ex)
            {
                WriteLog("TCP连接时:" + ex.Message.ToString());
            }
        }

        public override bool SendData(byte[] buff)
        {
            try
            {
                if (FireWarmGradeFlag == false)
                {
                    networkStream.Write(buff, 0, buff.Length);
                    successSendCMDTime = TimeHelper.GetTimeStamp();
                    return true;
                }
                else
                {
                    tcount++;
                    WriteLog("升级数据包 " + tcount.ToString() + " 长度：" + buff.Count().ToString());
                    networkStream.Write(buff, 0, buff.Length);
                    successSendCMDTime = TimeHelper.GetTimeStamp();
                    return true;
                }

            }
            catch (Exception ex)
            {
                WriteLog("网口写入数据时异常:" + ex.Message.ToString() + "\r\n" + ex.StackTrace);
                IsConnect = false;
                return false;
            }
        }

        /// <summary>
        /// Polls every 10 ms and reads whatever is available, up to 122,880 bytes per read. The
        /// heartbeat reply is found only by searching the hex text of a single read, so it must
        /// arrive whole in one chunk. Every chunk, heartbeat replies included, is also queued for
        /// parsing.
        /// </summary>
        public override void ReciveData()
        {
            while (this.enableThread)
            {
                try
                {
                    Thread.Sleep(10);
                    if (networkStream.CanRead && networkStream.DataAvailable)
                    {
                        var result = new byte[1024 * 120];
                        var num = networkStream.Read(result, 0, result.Length);
                        var receiveData = result.Take(num).ToArray();
                        receiveQueue.Enqueue(receiveData);
                        var hex = DataHelper.ByteToHexString(receiveData);
                        if (hex.Contains("4f4b7c45584854425458"))//心跳回复OK
                        {
                            autoResetEventAac_heart.Set();
                            heartCountFail = 0;
                            SingleTemplate<NLogHelper>.Instance.Trace("ReciveData:心跳确认");
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog("网口读取数据时:" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// 重新连接
        /// </summary>
        public override void Reconnect()
        {
            // The connect runs on a background thread while the caller polls Connected up to 50
            // times at 25 ms intervals, so Reconnect returns within about 1.25 s whether or not
            // the link is up. A connect that completes later still sets networkStream and
            // IsConnect.
            new Thread(() =>
            {
                try
                {
                    this.tcpClient.Connect(remoteIp, port);
                    networkStream = tcpClient.GetStream();
                    IsConnect = true;
                    WriteLog("网络连接成功");
                }
                catch (Exception ex)
                {
                    IsConnect = false;
                    WriteLog("网络重连时:" + ex.Message.ToString());

                }
            })
            {
                IsBackground = true
            }.Start();
            int index = 0;
            while (index < 50 && !tcpClient.Connected)
            {
                index++;
                Thread.Sleep(25);
            }
        }

        protected override void Dispose(bool flag)
        {
            base.Dispose(flag);
        }

        public override bool DisConnect()
        {
            // Stops the heartbeat by clearing startHeart, and ends the reader, parser and heartbeat
            // threads. InitConnect and BeginHeart start them again.
            tcpClient?.Close();
            // Close(10) gives pending data up to 10 ms to be sent before the stream closes.
            this.networkStream?.Close(10);
            startHeart = false;
            IsConnect = false;
            enableThread = false;
            return true;
        }
    }
}
