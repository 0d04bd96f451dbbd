using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using Dornerix.Common;
using Dornerix.MiraLin.Model;
using MiraLin;
using ScannerStandIn;
using Xunit;

namespace Dornerix.Tests
{
    /// <summary>
    /// One stand-in scanner with two devices (StandIn-1 at 127.0.0.1, StandIn-2 at 127.0.0.2) per
    /// test, and one DornerixScanner built and wired as the program builds it.
    /// </summary>
    public abstract class ScannerTestBase : IDisposable
    {
        /// <summary>The SDK's UDP traffic goes to the stand-in, never to a broadcast address.</summary>
        [ModuleInitializer]
        internal static void PointUdpAtLoopback() => DornerixScanner.UdpTargetAddress = "127.0.0.1";

        protected readonly StandInScanner standIn = new StandInScanner(
            new DeviceIdentity("StandIn-1", "127.0.0.1"), new DeviceIdentity("StandIn-2", "127.0.0.2"));
        protected readonly DornerixScanner scanner = new DornerixScanner(new IdentifyEncodingName(), false);

        protected ScannerTestBase()
        {
            standIn.Start();
            // The program's handlers are attached (MainViewModel's constructor): the SDK raises
            // these on every frame and every send.
            scanner.ReceiveMessageEvent += (a, b, c) => { };
            scanner.SendMessageEvent += (a, b) => { };
            scanner.LogEvent += a => { };
            scanner.CbMessageTerminalEvent += (a, b) => { };
            scanner.CbPreviewState += (a, b) => { };
            scanner.CbTestState += (a, b) => { };
            scanner.CbDeviceHeart += (a, b) => { };
        }

        public void Dispose()
        {
            scanner.DeiniPowerUDP();
            scanner.Disconnect();
            scanner.Commucation?.Dispose();
            standIn.Stop();
        }

        /// <summary>The device as a search lists it.</summary>
        protected DEVICE_INFO Info(int index = 0)
        {
            var info = new DEVICE_INFO();
            info.GetFromData(standIn.Devices[index].Identity.ToBytes().ToList());
            info.Ip = standIn.Devices[index].Ip;
            return info;
        }

        /// <summary>IniConnect + Connect, as MainViewModel.connect does.</summary>
        protected void Connect(int index = 0)
        {
            scanner.IniConnect(Info(index));
            scanner.Connect();
            Assert.True(scanner.IsConnect);
        }

        protected static string Text(byte[] field) => Encoding.ASCII.GetString(field).TrimEnd('\0');

        protected static T Wait<T>(TaskCompletionSource<T> source, int ms = 5000)
        {
            Assert.True(source.Task.Wait(ms), "no event within " + ms + " ms");
            return source.Task.Result;
        }

        protected static void Until(Func<bool> condition, int ms = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < ms, "condition not met within " + ms + " ms");
                Thread.Sleep(20);
            }
        }

        protected static TaskCompletionSource<T> Source<T>() => new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
    }
}
