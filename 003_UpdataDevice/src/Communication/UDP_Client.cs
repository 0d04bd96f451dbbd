/*
 * Finds devices over UDP. Requests go to a broadcast or configured address, and a background
 * thread reads the replies, parsing them by the new or the old frame layout that CommucationType
 * selects. SendData and the receive thread coordinate through autoResetEventAac: a send resets it
 * and blocks for up to a timeout, and the receiver sets it when a device report or a recognised
 * status reply arrives. Devices that are found are reported through CbFindDevice. The constructor
 * opens the socket and starts the thread at once, and Dispose ends both.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UpdataDevice.Model;
using UpdataDevice.Util;

namespace UpdataDevice.Communication
{
    class UDP_Client : BaseCommucation, IDisposable
    {
        private UdpClient udpClient = null;

        private int serverPort = 8087;

        /// <summary>
        /// 搜索请求发往的地址，默认为广播地址；在创建 UDP_Client 时读取（同 DornerixScanner.UdpTargetAddress）
        /// </summary>
        public static string UdpTargetAddress { get; set; } = "255.255.255.255";
        /// <summary>
        /// Copied from the static UdpTargetAddress when the instance is created, so changing that
        /// property later only affects clients created afterwards.
        /// </summary>
        private string broadcastPath = UdpTargetAddress; //广播地址
        private int localPort = 12356; // 接收端口
        /// <summary>
        /// Raised on the receive thread with the parsed info, the local IP given to the constructor
        /// (null for the parameterless one) and the sender's address.
        /// </summary>
        public event Action<DEVICE_INFO, string, string> CbFindDevice;
        IPEndPoint RemoteIpEndPoint;

        Thread sd = null;

        private bool recviceData = true;

        private Stopwatch sw = new Stopwatch();
        private bool stopflag = false;
        string ip;
        public void Dispose()
        {
            // The flags are cleared before the socket closes, so both receive loops leave on their
            // own once the blocked Receive fails.
            stopflag = true;
            recviceData = false;
            Thread.Sleep(1);
            udpClient?.Close();
            udpClient = null;
            base.Dispose();
        }

        public UDP_Client()
        {
            InitConnect(false);

        }


        public UDP_Client(string localip, CommucationType commucationType)
        {
            ip = localip;
            // InitConnect builds RemoteIpEndPoint from serverPort and picks the loop by
            // CommucationType, so both must be set before it is called.
            if(CommucationType.New == commucationType){
                this.serverPort = 8087;
            }else{
                this.serverPort = 6000;
            }
            this.CommucationType = commucationType;
            InitConnect(false);
        }

        public override void InitConnect(bool flag)
        {
            try
            {
                // Without a local IP the socket listens on a fixed port, 12356 for New and 12357
                // for Old; with one it binds that IP on 12356 whatever the type.
                if (ip == null)
                {
                    if(this.CommucationType == CommucationType.New){
                        udpClient = new UdpClient(localPort);
                    } else {
                        udpClient = new UdpClient(12357);//UDP 需要指定发送端口，或者距离广播能收到返回端口的包
                    }
                    
                }
                else
                    udpClient = new UdpClient();

                // Lets the socket send to a broadcast address such as the default target.
                udpClient.EnableBroadcast = true;

                if (ip != null)
                {
                    IPEndPoint ep = new IPEndPoint(ip != null ? IPAddress.Parse(ip) : IPAddress.Any, localPort);
                    udpClient.Client.Bind(ep);
                }


                RemoteIpEndPoint = new IPEndPoint(IPAddress.Parse(broadcastPath), serverPort);


                // A background thread does not keep the process alive after the main thread ends.
                sd = new Thread(ReceiveData)
                {
                    IsBackground = true
                };

                sd.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Clearing the socket and endpoint makes a later SendData with data return false
                // instead of throwing.
                udpClient?.Close();
                udpClient = null;
                RemoteIpEndPoint = null;
            }
        }

        /// <summary>
        /// Picks the parser once on the receive thread; a later change to CommucationType has no
        /// effect on the running loop.
        /// </summary>
        public void ReceiveData()
        {
            if(CommucationType.New == this.CommucationType){
                ReceiveDataNew();
            }else{
                ReceiveDataOld();
            }
        }

        public void ReceiveDataNew()
        {
            IPEndPoint remoteIpEndPoint = new IPEndPoint(IPAddress.Any, serverPort);
            Byte[] receiveBytes = null;

            while (recviceData)
            {
                try
                {
                    receiveBytes = udpClient.Receive(ref remoteIpEndPoint);
                    var result = receiveBytes.ToList();

                    // Rejected datagrams fall through to the 50 ms pause; accepted ones are read
                    // from comStruct and loop again at once.
                    if (checkData(result))
                    {
                        
                        var fds = new ReplyCommandBody(comStruct.body);
                        var db = fds.Data;
                        var dl = comStruct.DataLen;
                        var cmdBytes = fds.CMD;
                        // The command word arrives as text, and only SRDVICE replies are treated
                        // as device reports.
                        var cmd = System.Text.Encoding.Default.GetString(cmdBytes);
                        if(cmd == "SRDVICE")
                        {
                            var info = new DEVICE_INFO();
                            info.GetFromData(db.ToList());
                            var str = System.Text.Encoding.ASCII.GetString(db);
                            var name = System.Text.Encoding.ASCII.GetString(info.DeviceName).ToLower();
                            // A device counts only if its ASCII name is non-empty; the waiting
                            // SendData is released before subscribers are told.
                            if (info != null && name.Length > 0)
                            {
                                var curIp = remoteIpEndPoint.Address.ToString();
                                autoResetEventAac.Set();
                                CbFindDevice?.Invoke(info, ip, curIp);
                            }
                        } else {
                        }

                        var val = fds.First0String;
                        if(val!="OK"){
                            comStruct.Reset();
                            continue;
                        }
                        comStruct.Reset();
                        continue;
                    }

                }
                catch (Exception ex)
                {

                }
                Thread.Sleep(50);
            }
        }

        public void ReceiveDataOld()
        {
            IPEndPoint remoteIpEndPoint = new IPEndPoint(IPAddress.Any, serverPort);
            Byte[] receiveBytes = null;

            // Dispose clears recviceData to end this loop.
            while (recviceData)
            {
                try
                {
                    receiveBytes = udpClient.Receive(ref remoteIpEndPoint);
                    var result = receiveBytes.ToList();

                    if (checkData(result))
                    {
                        
                        // Old frames carry the command word in head bytes 1 and 2; these are
                        // swapped before hex conversion and then compared as text with the two
                        // handled codes.
                        var fds = DataHelper.ByteToHexString(comStruct.head.Skip(1).Take(2).Reverse().Take(2).ToArray());
                        Console.WriteLine($"收到UPD命令字{fds}");
                        if (fds == "2313")
                        {
                            // The body is mapped straight onto the DEVICE_INFO layout through an
                            // object reference, and info is taken back from it afterwards.
                            DEVICE_INFO info = new DEVICE_INFO();
                            object a = info;
                            DataHelper.ByteArrayToStructure< DEVICE_INFO>(comStruct.body.ToArray(), ref a);
                            var str = System.Text.Encoding.ASCII.GetString(receiveBytes);
                            info = a as DEVICE_INFO;
                            var name = System.Text.Encoding.ASCII.GetString(info.DeviceName).ToLower();
                            if (info != null && name.Length > 0)
                            {
                                var curIp = remoteIpEndPoint.Address.ToString();
                                autoResetEventAac.Set();
                                CbFindDevice?.Invoke(info, ip, curIp);
                            }
                        }
                        else if (fds == "2202")
                        {
                            // 255 remains only when the body is not a single byte of 0, 1 or 2,
                            // and then the event is not set, so the sender waits out its full
                            // timeout. Example: a body of [2] gives errorCode 2 and releases the
                            // sender.
                            errorCode = 255;
                            if (comStruct.body.Count == 1 && comStruct.body[0] == 0)
                            {
                                errorCode = comStruct.body[0];
                                autoResetEventAac.Set();
                                Console.WriteLine("打开阻塞");
                            }
                            if (comStruct.body.Count == 1 && comStruct.body[0] == 2)
                            {
                                errorCode = comStruct.body[0];
                                autoResetEventAac.Set();
                                Console.WriteLine("打开阻塞");
                            }
                            else if (comStruct.body.Count == 1 && comStruct.body[0] == 1)
                            {
                                errorCode = 1;
                                autoResetEventAac.Set();
                                Console.WriteLine("打开阻塞");
                            }
                        }
                        else
                        {

                        }
                        comStruct.Reset();
                        continue;
                    }

                }
                catch (Exception ex)
                {

                }
                Thread.Sleep(50);
            }
        }

        public override bool SendData(byte[] db = null)
        {
            return this.SendData(db, 5000);
        }
        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public bool SendData(byte[] db = null, int overTime = 5000)
        {
            try
            {
                // Data with no socket or endpoint, after a failed InitConnect or after Dispose, is
                // refused; null data sends nothing and returns true.
                if (db != null && (this.RemoteIpEndPoint == null || udpClient == null))
                    return false;
                if (db != null && this.RemoteIpEndPoint != null)
                {
                    // Resetting first stops a Set left over from an earlier reply from ending this
                    // wait early.
                    autoResetEventAac.Reset();

                    udpClient.Send(db, db.Length, RemoteIpEndPoint);
                    sw.Restart();
                    // The wait result is ignored, so true means the datagram was sent, not that a
                    // reply came within overTime ms.
                    autoResetEventAac.WaitOne(overTime);
                    Console.WriteLine(sw.ElapsedMilliseconds);
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
