// Stand-in for the scanner device (a device, not a rebuilt SDK): runs one stand-in device on
// 127.0.0.1 (TCP 8087 new protocol, TCP 8088 old protocol, UDP 8087 search/IP change/network
// list, UDP 6000 old search) until Ctrl+C. Tests host StandInScanner in-process instead.
using System;
using System.Threading;

namespace ScannerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            using var done = new ManualResetEventSlim(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            using var scanner = new StandInScanner(new DeviceIdentity(args.Length > 0 ? args[0] : "StandIn-1", "127.0.0.1"));
            scanner.Start();
            Console.WriteLine("Stand-in scanner '{0}' on 127.0.0.1: TCP {1}/{2}, UDP {1}/{3}. Ctrl+C stops it.",
                scanner.Device.Identity.DeviceName, StandInScanner.NewPort, StandInScanner.OldTcpPort, StandInScanner.OldUdpPort);
            done.Wait();
            return 0;
        }
    }
}
