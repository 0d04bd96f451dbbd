using System.Net;
using System.Net.Sockets;
using System.Text;
using Dornerix.MiraLin.Model;
using MiraLin;
using ScannerStandIn;
using Xunit;

namespace Dornerix.Tests
{
    /// <summary>
    /// The rules the scanner jobs rest on: framing over TCP, device error codes, search replies.
    /// </summary>
    public class ScannerRuleTests : ScannerTestBase
    {
        [Fact]
        public void FramesSplitAcrossTcpReadsAreStillParsed()
        {
            // A bare peer on its own loopback address writes the replies in pieces.
            var listener = new TcpListener(IPAddress.Parse("127.0.0.5"), StandInScanner.NewPort);
            listener.Start();
            try
            {
                var code = Source<string>();
                scanner.ReceiveCodeDataEvent += c => code.TrySetResult(c);
                var info = Info();
                info.Ip = "127.0.0.5";
                scanner.IniConnect(info);
                using Socket peer = listener.AcceptSocket();

                byte[] reply = NewFrame.Reply("OK", "CFSDXXX", "00");
                byte[] pushed = NewFrame.Reply("RQ", "OPDECRE", "00", Encoding.ASCII.GetBytes("SPLIT-1"));
                byte[] all = reply.Concat(pushed).ToArray();
                int tail = reply.Length - 8;
                // Cuts inside the head, the body, the tail, and one read that ends the first frame
                // and starts the next.
                int[] cuts = { 5, 14, tail + 3, reply.Length + 12, all.Length };
                var send = Task.Run(() => scanner.SendCMD("CFSDXXX|518|1", 5000));
                peer.Receive(new byte[256]);
                int at = 0;
                foreach (int cut in cuts)
                {
                    Thread.Sleep(80);
                    peer.Send(all, at, cut - at, SocketFlags.None);
                    at = cut;
                }

                Assert.Equal(0, send.Result);
                Assert.Equal("SPLIT-1", Wait(code));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ErrorRepliesGiveTheDeviceCode()
        {
            var device = standIn.Device;
            device.ReadOnlyKeys.Add("D|519");
            device.RefuseCode = 12;
            Connect();

            // CFSAXXX takes the code from the last field, CFSDXXX and CFGDXXX from the third;
            // the next OK gives 0 again; UGENDXX puts the code into updateerr.
            Assert.Equal(12, scanner.SendCMD("CFSAXXX|D|519|9", 5000));
            Assert.Equal(12, scanner.SetDRegionParmas("519", "9"));
            Assert.Equal(1, scanner.GetDRegionParmas("999"));
            Assert.Equal(0, scanner.SendCMD("CFSDXXX|518|0", 5000));

            device.EndErrorCode = 9;
            Assert.Equal(0, scanner.SendCMD("UGBEGIN", new byte[] { 0x32 }, 5000));
            scanner.Commucation.updateerr = 0;
            Assert.Equal(0, scanner.SendCMD("UGENDXX", 5000));
            Assert.Equal(9, scanner.Commucation.updateerr);
        }

        [Fact]
        public void SearchReplyWithoutANameIsDropped()
        {
            standIn.Devices[1].Identity.DeviceName = "";
            var list = new List<DEVICE_INFO>();

            DornerixScanner.Scanner_EnumDevices("127.0.0.1", ref list, 500, 300);

            Assert.Equal("127.0.0.1", Assert.Single(list).Ip);
        }
    }
}
