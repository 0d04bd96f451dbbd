// Stand-in for the scanner device (a device, not a rebuilt SDK): the sockets of one or more
// stand-in devices, loopback only. What it answers:
//   TCP <device ip>:8087  new protocol, one Session per connection, answers from StandInDevice.
//   TCP <device ip>:8088  old protocol upgrade: command numbers 29 start, 32 file info, 33 chunk,
//                         30 end, 31 abort (frame[2] hi, frame[1] lo); each frame gets an ack (data 0x01);
//                         the end frame gets the ack and, after a gap, a second ack (or a frame
//                         whose data is the error code). Keep-alive "alive!\0" is echoed.
//   UDP 127.0.0.1:8087    SRDVICE -> every device answers |OK|SRDVICE|00|<DEVICE_INFO>| from its
//                         own address; CFCEIPX -> the device whose IP is old_net.ip answers OK
//                         (then takes the new IP), ER 32 (address in use) or ER 03 (bad request);
//                         BSNDLIS -> every device answers with its own network-list entry.
//   UDP 127.0.0.1:6000    any old frame -> every device answers 0x2313 with its DEVICE_INFO.
//   SendPowerOnNotice     |OK|SDPOBRD|00|<DEVICE_INFO>| to 127.0.0.1:12355.
// Replies only ever go to 127.x.x.x addresses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace ScannerStandIn
{
    public sealed class StandInScanner : IDisposable
    {
        public const int NewPort = 8087, OldTcpPort = 8088, OldUdpPort = 6000, NoticePort = 12355;
        public const int OldStart = 29, OldEnd = 30, OldAbort = 31, OldFileInfo = 32, OldChunk = 33, OldSearchReply = 0x2313;

        private readonly object sync = new object();
        private readonly List<Thread> threads = new List<Thread>();
        private readonly List<IDisposable> closers = new List<IDisposable>();
        private readonly List<Session> sessions = new List<Session>();
        private readonly Dictionary<StandInDevice, Socket> senders = new Dictionary<StandInDevice, Socket>();
        private volatile bool running;

        /// <summary>No identities: one device "StandIn-1" at 127.0.0.1.</summary>
        public StandInScanner(params DeviceIdentity[] identities)
        {
            if (identities == null || identities.Length == 0) identities = new[] { new DeviceIdentity() };
            Devices = identities.Select(i => new StandInDevice(i)).ToList();
        }

        public IReadOnlyList<StandInDevice> Devices { get; }
        /// <summary>The first device.</summary>
        public StandInDevice Device => Devices[0];
        /// <summary>Address the UDP listeners bind to.</summary>
        public string ListenAddress { get; set; } = "127.0.0.1";
        /// <summary>Addresses that CFCEIPX treats as taken (besides the other devices' addresses).</summary>
        public HashSet<string> AddressesInUse { get; } = new HashSet<string>();
        public bool IsRunning => running;

        public void Start()
        {
            if (running) return;
            running = true;
            try
            {
                Socket udp = Udp(ListenAddress, NewPort);
                Spawn("udp-new", () => UdpLoop(udp, false));
                Socket udpOld = Udp(ListenAddress, OldUdpPort);
                Spawn("udp-old", () => UdpLoop(udpOld, true));
                foreach (var d in Devices) OpenSender(d);
                foreach (var group in Devices.Where(d => d.Ip.StartsWith("127.")).GroupBy(d => d.Ip))
                {
                    StandInDevice device = group.First();
                    TcpListener l = Listener(group.Key, NewPort);
                    Spawn("tcp-new " + group.Key, () => AcceptLoop(l, device, false));
                    TcpListener lo = Listener(group.Key, OldTcpPort);
                    Spawn("tcp-old " + group.Key, () => AcceptLoop(lo, device, true));
                }
            }
            catch
            {
                Stop();
                throw;
            }
        }

        public void Stop()
        {
            running = false;
            List<Thread> toJoin;
            lock (sync)
            {
                foreach (var c in closers) { try { c.Dispose(); } catch { } }
                foreach (var s in sessions) s.Close();
                foreach (var s in senders.Values) s.Dispose();
                closers.Clear();
                sessions.Clear();
                senders.Clear();
                toJoin = threads.ToList();
                threads.Clear();
            }
            foreach (var t in toJoin)
                if (t != Thread.CurrentThread) t.Join(2000);
        }

        public void Dispose() => Stop();

        /// <summary>Sends |OK|SDPOBRD|00|&lt;DEVICE_INFO&gt;| from the device's address to 127.0.0.1:port.</summary>
        public void SendPowerOnNotice(int deviceIndex = 0, int port = NoticePort)
        {
            var d = Devices[deviceIndex];
            SendFrom(d, NewFrame.Reply("OK", "SDPOBRD", "00", d.Identity.ToBytes()), new IPEndPoint(IPAddress.Loopback, port));
        }

        // ---------------------------------------------------------------- plumbing

        private void Spawn(string name, Action body)
        {
            var t = new Thread(() => body()) { IsBackground = true, Name = "stand-in " + name };
            lock (sync)
            {
                threads.RemoveAll(x => !x.IsAlive && x.ThreadState != ThreadState.Unstarted);
                threads.Add(t);
            }
            t.Start();
        }

        private Socket Udp(string ip, int port)
        {
            var s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            lock (sync) closers.Add(s);
            s.Bind(new IPEndPoint(IPAddress.Parse(ip), port));
            return s;
        }

        private TcpListener Listener(string ip, int port)
        {
            var l = new TcpListener(IPAddress.Parse(ip), port);
            l.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            lock (sync) closers.Add(l.Server);
            l.Start();
            return l;
        }

        /// <summary>Each device sends its UDP answers from a socket bound to its own address.</summary>
        private void OpenSender(StandInDevice d)
        {
            var s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try { s.Bind(new IPEndPoint(IPAddress.Parse(d.Ip), 0)); }
            catch (Exception ex)
            {
                Console.WriteLine("[stand-in] cannot send from " + d.Ip + " (" + ex.Message + "), using " + ListenAddress);
                s.Bind(new IPEndPoint(IPAddress.Parse(ListenAddress), 0));
            }
            lock (sync)
            {
                if (senders.TryGetValue(d, out Socket old)) old.Dispose();
                senders[d] = s;
            }
        }

        private void SendFrom(StandInDevice d, byte[] datagram, IPEndPoint to)
        {
            if (!running || !to.Address.ToString().StartsWith("127.")) return;
            Socket s;
            lock (sync) senders.TryGetValue(d, out s);
            try { s?.SendTo(datagram, to); } catch (Exception ex) { Console.WriteLine("[stand-in] UDP send: " + ex.Message); }
        }

        private void AcceptLoop(TcpListener listener, StandInDevice device, bool old)
        {
            while (running)
            {
                Socket client;
                try { client = listener.AcceptSocket(); }
                catch { return; }
                var session = new Session(client, device);
                lock (sync)
                {
                    if (!running) { session.Close(); return; }
                    sessions.Add(session);
                }
                Spawn((old ? "old " : "new ") + client.RemoteEndPoint, () =>
                {
                    session.Run(old);
                    session.Close();
                    lock (sync) sessions.Remove(session);
                });
            }
        }

        private void UdpLoop(Socket socket, bool old)
        {
            byte[] data = new byte[65536];
            while (running)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n;
                try { n = socket.ReceiveFrom(data, ref from); }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.ConnectionReset) { continue; }
                catch { return; }
                var sender = (IPEndPoint)from;
                var buffer = new FrameBuffer();
                buffer.Append(data, n);
                try
                {
                    if (old)
                    {
                        while (buffer.TryNextOld(out OldPacket p))
                            foreach (var d in Devices) SendFrom(d, OldPacket.Build(OldSearchReply, d.Identity.ToBytes()), sender);
                    }
                    else
                    {
                        while (buffer.TryNextNew(out byte[] body))
                        {
                            NewRequest r = NewRequest.Parse(body);
                            if (r != null) AnswerUdp(r, sender);
                        }
                    }
                }
                catch (Exception ex) { Console.WriteLine("[stand-in] UDP: " + ex); }
            }
        }

        private void AnswerUdp(NewRequest r, IPEndPoint sender)
        {
            switch (r.Cmd)
            {
                case "SRDVICE":
                    foreach (var d in Devices) SendFrom(d, NewFrame.Reply("OK", "SRDVICE", "00", d.Identity.ToBytes()), sender);
                    break;
                case "BSNDLIS":
                    foreach (var d in Devices) SendFrom(d, NewFrame.Reply("OK", "BSNDLIS", "00", Encoding.UTF8.GetBytes(d.NetworkListJson())), sender);
                    break;
                case "CFCEIPX":
                    ChangeIp(r.Text, sender);
                    break;
            }
        }

        /// <summary>{"old_net":{"ip":u32,"netmask":u32,"gateway":u32,"dhcp":b},"new_net":{...}}, ip with the first octet in the low byte.</summary>
        private void ChangeIp(string json, IPEndPoint sender)
        {
            uint oldIp, newIp, mask, gateway;
            byte dhcp;
            try
            {
                using var doc = JsonDocument.Parse(json);
                JsonElement o = doc.RootElement.GetProperty("old_net"), n = doc.RootElement.GetProperty("new_net");
                oldIp = o.GetProperty("ip").GetUInt32();
                newIp = n.GetProperty("ip").GetUInt32();
                mask = n.TryGetProperty("netmask", out var m) ? m.GetUInt32() : 0xFFFFFF;
                gateway = n.TryGetProperty("gateway", out var g) ? g.GetUInt32() : 0;
                dhcp = n.TryGetProperty("dhcp", out var h) ? h.GetByte() : (byte)0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("[stand-in] CFCEIPX: " + ex.Message);
                return;
            }
            string oldText = new IPAddress(BitConverter.GetBytes(oldIp)).ToString();
            string newText = new IPAddress(BitConverter.GetBytes(newIp)).ToString();
            StandInDevice device = Devices.FirstOrDefault(d => d.Ip == oldText);
            if (device == null) return;
            device.Log("UDP:CFCEIPX");
            if (newIp == 0 || newIp == uint.MaxValue || mask == 0)
            {
                SendFrom(device, NewFrame.Reply("ER", "CFCEIPX", "03"), sender);
                return;
            }
            if (newText != oldText && (AddressesInUse.Contains(newText) || Devices.Any(d => d.Ip == newText)))
            {
                SendFrom(device, NewFrame.Reply("ER", "CFCEIPX", "32"), sender);
                return;
            }
            SendFrom(device, NewFrame.Reply("OK", "CFCEIPX", "00"), sender);
            device.ApplyNet(newText, mask, gateway, dhcp);
            if (newText.StartsWith("127.")) OpenSender(device);
        }
    }

    /// <summary>One TCP connection to a stand-in device.</summary>
    internal sealed class Session
    {
        private readonly Socket socket;
        private readonly StandInDevice device;
        private readonly object sendLock = new object();
        private readonly object streamLock = new object();
        private Thread stream;
        private ManualResetEventSlim stopStream;

        public Session(Socket socket, StandInDevice device)
        {
            this.socket = socket;
            this.device = device;
            socket.NoDelay = true;
        }

        /// <summary>Reads until the peer or Stop closes the socket, answering each complete frame.</summary>
        public void Run(bool old)
        {
            var buffer = new FrameBuffer();
            byte[] chunk = new byte[256 * 1024];
            int n;
            while ((n = Receive(chunk)) > 0)
            {
                buffer.Append(chunk, n);
                OldPacket p = null;
                byte[] body = null;
                while (old ? buffer.TryNextOld(out p) : buffer.TryNextNew(out body))
                {
                    try
                    {
                        if (old) HandleOld(p);
                        else if (NewRequest.Parse(body) is NewRequest r) device.Handle(r, this);
                    }
                    catch (Exception ex) { Console.WriteLine("[stand-in] " + ex); }
                }
            }
        }

        private void HandleOld(OldPacket p)
        {
            byte[] Frame(params byte[] data) => OldPacket.Build(p.B1, p.B2, 1, data);
            byte[] ack = Frame(0x01);
            device.Log("OLD:" + ((p.B2 << 8) | p.B1));
            if (device.Silent) return;
            if (p.B1 == 0x66 && p.B2 == 0x66) { Write(OldPacket.Build(0x66, 0x66, 1, p.Data)); return; }
            int code = 0;
            if (p.Is(StandInScanner.OldStart)) device.BeginUpgrade(p.Data.Length > 0 ? p.Data[0] : (byte)0);
            else if (p.Is(StandInScanner.OldFileInfo)) code = device.FileInfo(p.Data);
            else if (p.Is(StandInScanner.OldChunk)) code = device.Chunk(p.Data);
            else if (p.Is(StandInScanner.OldAbort)) device.StopUpgrade();
            else if (p.Is(StandInScanner.OldEnd))
            {
                Write(ack);
                Pause(device.ReplyGapMs);
                int end = device.EndUpgrade();
                Write(end == 0 ? ack : Frame((byte)end));
                return;
            }
            Write(code == 0 ? ack : Frame((byte)code));
        }

        private int Receive(byte[] chunk)
        {
            try { return socket.Receive(chunk); }
            catch { return 0; }
        }

        public void Write(byte[] frame)
        {
            lock (sendLock)
            {
                try { socket.Send(frame); }
                catch (Exception ex) { Console.WriteLine("[stand-in] TCP send: " + ex.Message); }
            }
        }

        public void Send(string status, string cmd, string code, byte[] payload = null) => Write(NewFrame.Reply(status, cmd, code, payload));

        public void Ok(string cmd) => Send("OK", cmd, "00");

        /// <summary>0 -> |OK|cmd|00|, otherwise |ER|cmd|NN|.</summary>
        public void Send(int code, string cmd)
        {
            if (code == 0) Ok(cmd); else Send("ER", cmd, code.ToString("D2"));
        }

        public void Pause(int ms) => Thread.Sleep(ms);

        /// <summary>Sends next() every interval until StopStream (one stream per connection).</summary>
        public void StartStream(Func<byte[]> next, int intervalMs)
        {
            StopStream();
            lock (streamLock)
            {
                var stop = new ManualResetEventSlim(false);
                stopStream = stop;
                stream = new Thread(() =>
                {
                    while (!stop.Wait(intervalMs))
                    {
                        try { Write(next()); } catch (Exception ex) { Console.WriteLine("[stand-in] stream: " + ex.Message); }
                    }
                }) { IsBackground = true, Name = "stand-in stream" };
                stream.Start();
            }
        }

        public void StopStream()
        {
            lock (streamLock)
            {
                stopStream?.Set();
                if (stream != null && stream != Thread.CurrentThread) stream.Join(2000);
                stream = null;
                stopStream = null;
            }
        }

        public void Close()
        {
            try { socket.Shutdown(SocketShutdown.Both); } catch { }
            socket.Dispose();
            StopStream();
        }
    }
}
