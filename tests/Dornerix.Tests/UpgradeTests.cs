/*
 * Runs complete firmware upgrades with NewUpGrade and OldUpGrade against a StandInScanner on
 * 127.0.0.1. Afterwards it checks what the scanner recorded: chunks, file bytes, finish and abort
 * flags, and commands. xUnit builds a new instance for each test, so each test gets its own
 * scanner and a freshly written random file, and Dispose removes both. The Upgrade helper records
 * StatusChanged events, sets the file path and then calls IniConnect, Connect, UpGradeWorker and
 * DisConnect in sequence. The search test points the static UDP_Client.UdpTargetAddress at
 * loopback and restores it afterwards.
 */
using System.Text;
using Dornerix.MiraLin.Model;
using ScannerStandIn;
using UpdataDevice.Communication;
using UpdataDevice.Model;
using UpdataDevice.UpdataGrade;
using Xunit;

namespace Dornerix.Tests
{
    /// <summary>
    /// 003's firmware upgrade (NewUpGrade / OldUpGrade) and its device search (UDP_Client) against
    /// the stand-in scanner on 127.0.0.1, called in the order the update window calls them.
    /// </summary>
    public class UpgradeTests : IDisposable
    {
        private readonly StandInScanner scanner = new StandInScanner();
        private readonly string file = Path.Combine(Path.GetTempPath(), "h6-fw.bin");
        /// <summary>
        /// 600 * 1024 = 614400 bytes of payload.
        /// </summary>
        private readonly byte[] content = new byte[600 * 1024];

        public UpgradeTests()
        {
            // The fixed seed 3 gives the same bytes on every run, so a failing comparison repeats
            // with identical data.
            new Random(3).NextBytes(content);
            File.WriteAllBytes(file, content);
            scanner.Start();
        }

        public void Dispose()
        {
            scanner.Dispose();
            File.Delete(file);
        }

        /// <summary>Runs one upgrade as the window does; returns UpGradeWorker's result and the statuses reported.</summary>
        private (bool ok, List<UpdataStatus> statuses) Upgrade(BaseUpGrade upgrade)
        {
            var statuses = new List<UpdataStatus>();
            // Statuses are kept in the order the events fire, because tests compare the whole
            // sequence or its last entry.
            upgrade.StatusChanged += (dev, status) => statuses.Add(status);
            upgrade._filePath = file;
            upgrade.IniConnect();
            upgrade.Connect();
            bool ok = upgrade.UpGradeWorker();
            upgrade.DisConnect();
            return (ok, statuses);
        }

        [Fact]
        public void NewProtocolUpgradeDeliversTheWholeFile()
        {
            var upgrade = new NewUpGrade(new DeviceInfo("127.0.0.1", CommucationType.New), UpGradeType.Firmware);
            var (ok, statuses) = Upgrade(upgrade);

            Assert.True(ok);
            Assert.Equal(new[] { UpdataStatus.升级中, UpdataStatus.升级完成 }, statuses);
            // The comm threads readData and analysisData must both end within 5 s after
            // DisConnect; && joins analysisData only once readData has ended.
            Assert.True(upgrade.comm.readData.Join(5000) && upgrade.comm.analysisData.Join(5000));
            Assert.True(scanner.Device.UpgradeFinished);
            Assert.Equal(5, scanner.Device.ReceivedChunks);
            // Byte-for-byte equality with the whole file shows the chunks arrived in order, with
            // none lost or repeated.
            Assert.Equal(content, scanner.Device.ReceivedFile);
        }

        [Fact]
        public void ErrorAnsweredAtTheEndFailsTheUpgrade()
        {
            // This is set before the upgrade starts so that the scanner answers the end of the
            // transfer with error code 7.
            scanner.Device.EndErrorCode = 7;

            var (ok, statuses) = Upgrade(new NewUpGrade(new DeviceInfo("127.0.0.1", CommucationType.New)));

            Assert.False(ok);
            Assert.Equal(UpdataStatus.升级失败, statuses.Last());
        }

        [Fact]
        public void OldProtocolUpgradeDeliversTheWholeFile()
        {
            var (ok, statuses) = Upgrade(new OldUpGrade(new DeviceInfo("127.0.0.1", CommucationType.Old)));

            Assert.True(ok);
            // For the old protocol only the final status is checked, not the full sequence.
            Assert.Equal(UpdataStatus.升级完成, statuses.Last());
            Assert.True(scanner.Device.UpgradeFinished);
            Assert.Equal(content, scanner.Device.ReceivedFile);
        }

        [Fact]
        public void AbortStopsTheTransfer()
        {
            var upgrade = new NewUpGrade(new DeviceInfo("127.0.0.1", CommucationType.New));
            // The first chunk's progress report holds the worker until the abort is sent, as a
            // user's click during the transfer would.
            using var firstChunk = new ManualResetEventSlim(false);
            using var aborted = new ManualResetEventSlim(false);
            upgrade.PosChanged += (dev, pos) =>
            {
                // The handler runs on the worker's thread, so waiting here stalls the transfer;
                // the IsSet check limits the hold to one time.
                if (pos <= 10000000 || firstChunk.IsSet) return;
                firstChunk.Set();
                // The 10 s limit keeps the worker from hanging if the test thread fails before
                // setting aborted.
                aborted.Wait(10000);
            };
            var worker = Task.Run(() => Upgrade(upgrade));
            Assert.True(firstChunk.Wait(10000));
            // stopSendFile is set before AbortUpGrade is called, while the worker is still held in
            // the handler.
            upgrade.stopSendFile = true;
            Assert.Equal(1, upgrade.AbortUpGrade());
            // Releasing the handler lets the worker continue; the asserts below require it to fail
            // without ever sending UGENDXX.
            aborted.Set();

            // Result blocks until the helper returns, which includes DisConnect.
            var (ok, statuses) = worker.Result;
            Assert.False(ok);
            Assert.Equal(UpdataStatus.升级失败, statuses.Last());
            Assert.True(scanner.Device.UpgradeAborted);
            Assert.False(scanner.Device.UpgradeFinished);
            Assert.DoesNotContain("UGENDXX", scanner.Device.Commands);
        }

        [Fact]
        public void SearchFindsTheStandIn()
        {
            string saved = UDP_Client.UdpTargetAddress;
            // UdpTargetAddress is static and affects every UDP_Client in the process, hence the
            // restore in finally.
            UDP_Client.UdpTargetAddress = "127.0.0.1";
            try
            {
                // New protocol: |SRDVICE| to port 8087.
                var (info, from) = Search(CommucationType.New, new CommandWordTool("SRDVICE"));
                Assert.Equal("StandIn-1", Text(info.DeviceName));
                Assert.Equal("127.0.0.1", from);

                // Old protocol: a request frame with the search reply's command word 0x2313 to port 6000.
                (info, from) = Search(CommucationType.Old, CommTool.Package(new byte[] { 0x23, 0x13 }, TransType.Request, null));
                // The old-protocol reply also carries the serial number and software version, each
                // compared after trimming.
                Assert.Equal("StandIn-1", Text(info.DeviceName));
                Assert.Equal("SN00000001", Text(info.SeriesNo));
                Assert.Equal("V04.00.08", Text(info.SoftVersion));
                Assert.Equal("127.0.0.1", from);
            }
            finally
            {
                UDP_Client.UdpTargetAddress = saved;
            }
        }

        private static (DEVICE_INFO info, string from) Search(CommucationType type, byte[] request)
        {
            // The callback fills these locals and signals seen; the test thread reads them only
            // after the wait succeeds.
            DEVICE_INFO found = null;
            string from = null;
            using var seen = new ManualResetEventSlim(false);
            using var client = new UDP_Client("127.0.0.1", type);
            // The callback also receives the local IP, but only the device's IP is kept for the
            // assertions.
            client.CbFindDevice += (info, localIp, deviceIp) => { found = info; from = deviceIp; seen.Set(); };
            // SendData is given a 3000 timeout and must return true; the reply is awaited
            // separately for up to 5 s.
            Assert.True(client.SendData(request, 3000));
            Assert.True(seen.Wait(5000));
            return (found, from);
        }

        /// <summary>
        /// DEVICE_INFO fields are byte arrays padded with zero bytes, so trailing '\0' characters
        /// are removed before comparing text.
        /// </summary>
        private static string Text(byte[] field) => Encoding.ASCII.GetString(field).TrimEnd('\0');
    }
}
