/*
 * TCP client for one device. It connects with a bounded wait, pushes received chunks into the
 * shared receive queue, and checks the link with a heartbeat. InitConnect and Reconnect open the
 * connection and start the reader and parser threads. listenHeart sends a heartbeat command and
 * waits for ReciveData to signal the matching reply through autoResetEventAac_heart. After two
 * misses in a row it raises PushHeartIp and pauses until BeginHeart is called again.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UpdataDevice.Util;

namespace UpdataDevice.Communication
{
    //TCP 客户端
    public class Socket_Client : BaseCommucation
    {
        private TcpClient tcpClient = null;
        private NetworkStream networkStream = null;
        private IPEndPoint iPEndPoint = null;
        string localIp = "";
        string remoteIp;
        /// <summary>
        /// The two-argument constructor sets the port to 8087 or 8088 according to the type. The
        /// one-argument constructor keeps 8087 and does not assign CommucationType.
        /// </summary>
        int port = 8087;
        string InstanceName = "";

        /// <summary>
        /// Reset by listenHeart before each send, then waited on for up to 1000 ms. ReciveData sets
        /// it when a heartbeat reply arrives.
        /// </summary>
        private AutoResetEvent autoResetEventAac_heart = new AutoResetEvent(false);

        /// <summary>
        /// Pauses heartbeat sending while leaving the thread alive. The loop polls it every 500 ms.
        /// </summary>
        public bool SuspendHeart = false;

        private Thread threadListenHeart = null;
        private bool enableHeartThread = true;

        private bool startHeart = false;

        /// <summary>
        /// Guards networkStream, IsConnect and startReadersOnConnect between InitConnect and the
        /// connect thread in Reconnect. Whichever side sees the connection first is the only one
        /// that starts the readers.
        /// </summary>
        private readonly object connectLock = new object();
        private bool startReadersOnConnect = false;

        /// <summary>
        /// Consecutive heartbeat misses. Cleared by any heartbeat reply, and after reaching 2.
        /// </summary>
        int heartCountFail = 0;
        /// <summary>
        /// Counts upgrade packets for the log only. It is never reset here.
        /// </summary>
        int tcount = 0;
        long successSendCMDTime;

        public Socket_Client(string ip)
        {
            remoteIp = ip;
        }

        public Socket_Client(string ip, CommucationType type)
        {
            remoteIp = ip;
            CommucationType = type;
            if (CommucationType == CommucationType.New)
            {
                port = 8087;
            }
            else
            {
                port = 8088;
            }
        }

        /// <summary>
        /// Socket_Client的心跳事件
        /// </summary>
        /// <param name="ip"></param>
        public delegate void PushHeartHandler(string ip);
        public event PushHeartHandler PushHeartIp;

        /// <summary>
        /// 心跳方法
        /// </summary>
        public void BeginHeart()
        {
            // A call with no heartbeat thread running creates one. Later calls resume heartbeats
            // on the same thread.
            if (threadListenHeart == null || !threadListenHeart.IsAlive)
            {
                // The loop also needs enableThread, which only StartReaders sets to true. After
                // DisConnect, heartbeats resume only once the connection has been rebuilt.
                enableHeartThread = true;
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

        private void listenHeart()
        {
            // Both flags are checked once per pass, so a stop request takes effect only after the
            // current wait and sleep end, which can be up to 3.5 s.
            while (enableThread && enableHeartThread)
            {
                if (!startHeart)
                {
                    Thread.Sleep(500);
                    continue;
                }
                if (SuspendHeart)
                {
                    Thread.Sleep(500);
                    continue;
                }
                try
                {
                    CommandWordTool heart = new CommandWordTool("EXHTBTX");
                    byte[] commandBytesOfHeart = heart;
                    // Reset before sending so that a signal left over from an earlier reply cannot
                    // count as the answer to this heartbeat.
                    autoResetEventAac_heart.Reset();
                    //发送成功，等待仪器的心跳响应
                    bool flag = SendData(commandBytesOfHeart);
                    bool heartflag = false;
                    // A failed send skips the wait and counts directly as a miss.
                    if (flag)
                    {
                        int timeout = 1000;
                        heartflag = autoResetEventAac_heart.WaitOne(timeout);
                    }
                    if (!heartflag)
                    {
                        heartCountFail++;
                        // First miss: log and retry after 10 ms. Second miss in a row: log, raise
                        // PushHeartIp with remoteIp, and stop. On a reply, the count resets and
                        // the next heartbeat is sent 2500 ms later.
                        if (heartCountFail >= 2) //2次没有心跳数据
                        {
                            WriteLog("*****************心跳失败***************" + heartCountFail);
                            PushHeartIp?.Invoke(remoteIp);
                            heartCountFail = 0;
                            // From here the thread only sleeps in 500 ms steps until BeginHeart
                            // sets startHeart back to true.
                            startHeart = false;
                        }
                        else
                        {
                            WriteLog("*****************心跳失败***************" + heartCountFail);
                            Thread.Sleep(10);
                        }
                    }
                    else
                    {
                        heartCountFail = 0;
                        Thread.Sleep(2500);
                    }
                }
                catch (Exception e)
                {
                    // An exception leaves heartCountFail unchanged. The loop waits 2500 ms and
                    // tries again.
                    WriteLog("listenHeart 心跳异常：" + e.Message + e.StackTrace);
                    Thread.Sleep(2500);//心跳2500发一次
                }
            }

        }



        /// <summary>
        /// Builds a new TcpClient on each call. The reader and parser threads start here if the
        /// connection is up when Reconnect returns, otherwise when the late connect completes.
        /// </summary>
        public override void InitConnect(bool flag = false)
        {
            try
            {
                IsConnect = false;
                // A new TcpClient is needed on each call because a closed TcpClient cannot connect
                // again.
                tcpClient = new TcpClient();
                tcpClient.ReceiveBufferSize = 1024 * 20;
                tcpClient.SendBufferSize = 1024 * 20;
                // Cleared before Reconnect so that the connect thread leaves starting the readers
                // to the check below.
                startReadersOnConnect = false;
                Reconnect();//连接 Server
                lock (connectLock)
                {
                    if (tcpClient.Connected)
                    {
                        IsConnect = true;
                        StartReaders();
                    }
                    else
                    {
                        WriteLog("TCP连接时:TcpClient.Connected=false");
                        IsConnect = false;
                        startReadersOnConnect = true;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog("TCP连接时:" + ex.Message);
            }
        }


        /// <summary>
        /// Starts the reader and parser threads on the connected stream.
        /// </summary>
        private void StartReaders()
        {
            // With this timeout, a Write that stalls for 5 s throws, and SendData then returns
            // false.
            networkStream.WriteTimeout = 5000;
            enableThread = true;
            readData = new Thread(() => ReciveData()) { IsBackground = true };
            readData.Start();

            analysisData = new Thread(ParseData);
            analysisData.IsBackground = true;
            analysisData.Start();
        }

        public override bool SendData(byte[] buff)
        {
            try
            {
                // Both branches write the same bytes. The flag only switches the log between a hex
                // dump and a packet counter with the packet length.
                if (FireWarmGradeFlag == false)
                {
                    WriteLog("网口将要写入数据" + DataHelper.ByteToHexString(buff));
                    networkStream.Write(buff, 0, buff.Length);
                    successSendCMDTime = TimeHelper.GetTimeStamp();
                    return true;
                }
                else
                {
                    tcount++;
                    WriteLog("升级数据包 " + tcount + " 长度：" + buff.Count());
                    networkStream.Write(buff, 0, buff.Length);
                    successSendCMDTime = TimeHelper.GetTimeStamp();
                    return true;
                }
            }
            catch (Exception ex)
            {
                WriteLog("网口写入数据时异常:" + ex.Message + "\r\n" + ex.StackTrace);
                IsConnect = false;
                return false;
            }

        }

        public override void ReciveData()
        {
            while (enableThread)
            {
                try
                {
                    Thread.Sleep(10);
                    if (networkStream.CanRead)//判断是否可以进行该操作
                    {
                        if (networkStream.DataAvailable)//判断数据流中是否有数据
                        {
                            // Takes at most 122880 bytes (1920 × 64) of data that is already
                            // available. One chunk may hold part of a frame or several frames;
                            // they are not split here.
                            byte[] bytes = new byte[1920 * 64];
                            int n = networkStream.Read(bytes, 0, bytes.Length);//读取数据到指定字节数组
                            byte[] udp = bytes.Take(n).ToArray();
                            // The chunk is queued before the heartbeat check, so heartbeat replies
                            // also go into receiveQueue.
                            receiveQueue.Enqueue(udp);
                            //看收到数据中是否包含心跳应答
                            if (CommucationType==CommucationType.New)
                            {
                                string alive = DataHelper.ByteToHexString(udp);
                                if (alive.Contains("027c30303030303031357c4f4b7c455848544254587c30307c3030313239377c03"))
                                {
                                    autoResetEventAac_heart.Set();
                                    heartCountFail = 0;
                                }
                            }
                            else
                            {
                                string alive = DataHelper.ByteToHexString(udp);
                                if (alive.Contains("5566660007000000616c697665210032020000aa"))
                                {
                                    autoResetEventAac_heart.Set();
                                    heartCountFail = 0;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Read errors are only logged. The loop keeps polling every 10 ms until
                    // enableThread is cleared.
                    WriteLog("网口读取数据时:" + ex.ToString());
                }
            }
        }

        public override void Reconnect()
        {
            // Connect runs on its own thread so this method can stop waiting. A connect that
            // finishes later still sets networkStream and IsConnect, and starts the reader and
            // parser threads if InitConnect found the link down.
            Thread connectThread = new Thread(() =>
            {
                try
                {
                    tcpClient.Connect(remoteIp, port);
                    lock (connectLock)
                    {
                        networkStream = tcpClient.GetStream();
                        IsConnect = true;
                        if (startReadersOnConnect)
                        {
                            startReadersOnConnect = false;
                            StartReaders();
                        }
                    }
                    WriteLog("网络连接成功");
                }
                catch (Exception ex)
                {
                    IsConnect = false;
                    WriteLog("网络重连时:" + ex.Message);
                }
            })
            { IsBackground = true };
            connectThread.Start();
            // Waits for up to 50 polls of 25 ms each, about 1.25 s, then returns whether or not
            // the connect has finished.
            int iConnected = 0;
            while (iConnected < 50 && !(tcpClient.Connected))
            {
                iConnected++;
                Thread.Sleep(25);
            }
        }

        protected override void Dispose(bool flag)
        {
            base.Dispose(flag);
        }

        public override bool DisConnect()
        {
            // The null-conditional calls allow DisConnect before any InitConnect.
            // NetworkStream.Close(10) waits up to 10 ms for pending data to be sent.
            tcpClient?.Close();
            networkStream?.Close(10);
            // Pauses heartbeat sending, and ends the reader, parser and heartbeat threads.
            // StartReaders and BeginHeart start them again.
            startHeart = false;
            IsConnect = false;
            enableThread = false;
            return true;
        }

    }

}
