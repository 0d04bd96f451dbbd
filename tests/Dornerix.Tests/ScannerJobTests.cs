/*
 * Runs each scanner job through a DornerixScanner against the two standIn devices and checks both
 * what the SDK returns or raises and what the device records. Search, online state and IP change
 * put their results in static members of DornerixScanner. The other jobs need the base class's
 * Connect first, and their event handlers are attached before it. Waits use TaskCompletionSource
 * for single events and BlockingCollection for repeated ones, each with a timeout, so a missing
 * event fails the test instead of blocking it.
 */
using System.Collections.Concurrent;
using System.Drawing;
using System.Net;
using System.Text;
using Dornerix.Common;
using Dornerix.MiraLin.Model;
using Dornerix.MiraLin.Util;
using MiraLin;
using Newtonsoft.Json;
using UpdataDevice.Model;
using Xunit;

namespace Dornerix.Tests
{
    /// <summary>
    /// Each job of the scanner SDK, called as the program calls it, against the stand-in scanner.
    /// </summary>
    public class ScannerJobTests : ScannerTestBase
    {
        [Fact]
        public void SearchListsBothDevicesWithNameAndIp()
        {
            var list = new List<DEVICE_INFO>();

            Assert.Equal(0, DornerixScanner.Scanner_EnumDevices("127.0.0.1", ref list, 500, 300));

            // Sorting makes the check independent of reply order. Text strips the zero padding
            // from the fixed-size name field.
            Assert.Equal(new[] { "StandIn-1@127.0.0.1", "StandIn-2@127.0.0.2" },
                list.Select(d => Text(d.DeviceName) + "@" + d.Ip).OrderBy(s => s));
        }

        [Fact]
        public void OnlineStateAndNetworkedReaders()
        {
            // These are instance calls, but their results are read from the static OnLineDevIPs
            // and CombineNetList.
            scanner.UpdataOnlineState();
            scanner.UpdataCombnetDevs();

            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, DornerixScanner.OnLineDevIPs.OrderBy(s => s));
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, DornerixScanner.CombineNetList.Select(c => c.ipAddr).OrderBy(s => s));
            Assert.All(DornerixScanner.CombineNetList, c => Assert.Equal("group1", c.groupName));
        }

        [Fact]
        public void ChangeIpIsAcceptedThenRefusedForAConflict()
        {
            DornerixScanner.ModfiyIP("127.0.0.1", "127.0.0.2", ChangeIpJson("127.0.0.2", "127.0.0.3"));
            Assert.Equal(DornerixScanner.Udp_ModifyIP_OK, DornerixScanner.ModifyIPResult);
            Assert.Equal("127.0.0.3", standIn.Devices[1].Ip);

            DornerixScanner.ModfiyIP("127.0.0.1", "127.0.0.3", ChangeIpJson("127.0.0.3", "127.0.0.1"));
            Assert.Equal(DornerixScanner.Udp_ModifyIP_IP冲突, DornerixScanner.ModifyIPResult);
            Assert.Equal("127.0.0.3", standIn.Devices[1].Ip);
        }

        /// <summary>The JSON ModfiyIPViewModel builds.</summary>
        private static string ChangeIpJson(string oldIp, string newIp)
        {
            uint U(string ip) => BitConverter.ToUInt32(IPAddress.Parse(ip).GetAddressBytes(), 0);
            return JsonConvert.SerializeObject(new UDP_CFCEIPX
            {
                netOld = new NET_CFCEIPX(U(oldIp), U("255.255.255.0"), 0, 0),
                netNew = new NET_CFCEIPX(U(newIp), U("255.255.255.0"), 0, 0),
            });
        }

        [Fact]
        public void PowerOnNoticeOfTheConnectedDevice()
        {
            Connect();
            // The power-on listener is started only after Connect.
            scanner.IniPowerUDP();

            // Index 0 is the device Connect attached to, so the notice concerns the connected
            // scanner; Until polls IsPowerOn for up to 5000 ms.
            standIn.SendPowerOnNotice(0);

            Until(() => scanner.IsPowerOn);
        }

        [Fact]
        public void ConnectHeartbeatAndDisconnect()
        {
            var heart = Source<string>();
            // Only alive heartbeats complete the source, so a dead report cannot satisfy the wait.
            scanner.CbDeviceHeart += (ip, alive) => { if (alive) heart.TrySetResult(ip); };

            Connect();
            // ImageWidth is already filled when Connect returns, with the 640 that standIn
            // reports.
            Assert.Equal((ushort)640, scanner.ImageWidth);
            Assert.Equal("127.0.0.1", Wait(heart));
            Assert.True(standIn.Device.HeartbeatCount >= 1);

            scanner.Disconnect();
            Assert.False(scanner.IsConnect);
            // BSQRVIW only has to appear within the Until timeout. Commands[0] then confirms that
            // EXCONNX was the first command the device received on this link.
            Until(() => standIn.Device.Commands.Contains("BSQRVIW"));
            Assert.Equal("EXCONNX", standIn.Device.Commands[0]);
            // The link's reader and parser threads end with it.
            Assert.True(scanner.Commucation.readData.Join(5000) && scanner.Commucation.analysisData.Join(5000));
        }

        [Fact]
        public void ReadConfiguration()
        {
            // Set before Connect so that GetConfig has to read 123 back from the device into
            // defaultLib.
            standIn.Device.SetParam("D", "515", "123");
            Connect();

            Assert.Equal(0, scanner.GetConfig());

            Assert.Equal(123, scanner.DeviceConfig.defaultLib.IMAGE_PARAM_EXPOSURE_PARAM_nFixedExposure);
            Assert.Equal(8, scanner.DeviceConfig.libConfigs.Length);
            Assert.Equal("group1", (string)scanner.mJObject["N"]["403"]);
        }

        /// <summary>
        /// Save to PC and load to device (MainViewModel.ParameterAndToolCommands.cs): plain XML (IsPlaintext 1) and the
        /// encoded JSON; the loaded file's values reach the device.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SaveConfigurationToPcAndLoadItBack(bool plain)
        {
            var device = standIn.Device;
            device.SetParam("D", "515", "123");
            Connect();
            Assert.Equal(0, scanner.GetConfig());
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".djpc");
            try
            {
                // The plain case writes the config as XML. Otherwise the JSON is passed through
                // EncrptStr before being written as text, and read back through Decrypt.
                if (plain) TextOperate.WriteXML(path, scanner.DeviceConfig);
                else TextOperate.WriteText(path, TextOperate.EncrptStr(JsonConvert.SerializeObject(scanner.DeviceConfig)));
                // Changing the device value after saving means only the later LoopSend of the
                // loaded file can bring 123 back.
                device.SetParam("D", "515", "77");

                DeviceConfig loaded = plain ? TextOperate.ReadXML<DeviceConfig>(path)
                    : JsonConvert.DeserializeObject<DeviceConfig>(TextOperate.Decrypt(TextOperate.ReadText(path)));
                // Only the XML path calls SetParamsSymbol before GetString; both paths must then
                // produce the same command string as the live config.
                if (plain) loaded.SetParamsSymbol();
                Assert.Equal(scanner.DeviceConfig.GetString(scanner.mJObject), loaded.GetString(scanner.mJObject));
                Assert.Equal(0, scanner.LoopSend(new List<string> { loaded.GetString(scanner.mJObject) }));
            }
            finally
            {
                // The temporary file is removed even when an assertion above fails; the final
                // device check runs after cleanup.
                File.Delete(path);
            }
            Assert.Equal("123", device.GetParam("D", "515"));
        }

        [Fact]
        public void WriteParametersAcceptedAndRefused()
        {
            var device = standIn.Device;
            Connect();

            // Keys and values pair by index, so D|515 gets 150 and S|060 gets 400.
            Assert.Equal(0, scanner.SetComplexParmas(new List<string> { "D|515", "S|060" }, new List<string> { "150", "400" }));
            Assert.Equal(0, scanner.SendCMD("CFSAXXX|D|517|70", 500));
            var cmds = new List<string> { "CFSAXXX|D|516|3", "CFSAXXX|N|403|line2" };
            Assert.Equal(0, scanner.LoopSend(cmds));
            // On success LoopSend empties the list it is given.
            Assert.Empty(cmds);
            Assert.Equal(new[] { "150", "400", "70", "3", "line2" },
                new[] { device.GetParam("D", "515"), device.GetParam("S", "060"), device.GetParam("D", "517"), device.GetParam("D", "516"), device.GetParam("N", "403") });

            device.ReadOnlyKeys.Add("D|519");
            device.RefuseCode = 7;
            cmds = new List<string> { "CFSAXXX|D|519|9", "CFSAXXX|D|516|4" };
            // The first command hits a read-only key, so LoopSend returns the device's refusal
            // code 7 and leaves both commands in the list.
            Assert.Equal(7, scanner.LoopSend(cmds));
            Assert.Equal(2, cmds.Count);
            Assert.Equal("50", device.GetParam("D", "519"));
            // D|516 keeps 3, showing LoopSend stopped at the refused command, and D|519 keeps 50,
            // its value before the refused write.
            Assert.Equal("3", device.GetParam("D", "516"));
        }

        [Fact]
        public void CameraParametersAndLight()
        {
            Connect();

            Assert.Equal(0, scanner.GetCameraParams());
            // The tuple compares exposure, gain and focal distance in one assertion, against the
            // values the device starts with.
            Assert.Equal((100, 2, (ushort)60), (scanner.CameraParams.FixedExposure, scanner.CameraParams.FixedGain, scanner.CameraParams.FocalDistance));

            Assert.Equal(0, scanner.SetCameraParams(new CameraParams { FixedExposure = 200, FixedGain = 4, FocalDistance = 80 }));
            // SetCameraParams writes exposure, gain and focal distance to D 515, 516 and 517 in
            // that order.
            Assert.Equal(new[] { "200", "4", "80" }, new[] { "515", "516", "517" }.Select(k => standIn.Device.GetParam("D", k)));

            Assert.Equal(0, scanner.ChangeLighatState(0));
            Assert.Equal("0", standIn.Device.GetParam("D", "518"));
        }

        [Fact]
        public void LivePreviewDeliversImageAndCodes()
        {
            var frame = Source<ImageData>();
            var stopped = Source<bool>();
            scanner.ReceiveImageDataEvent += d => frame.TrySetResult(d);
            // Only the preview-off notice completes the source.
            scanner.CbPreviewState += (ip, on) => { if (!on) stopped.TrySetResult(true); };
            Connect();

            Assert.Equal(0, scanner.StartReview());
            ImageData image = Wait(frame);
            Assert.Equal(new Size(64, 48), image.Image.Size);
            Assert.Equal("STANDIN-0001", Assert.Single(image.code).strdata);

            Assert.Equal(0, scanner.StopReview());
            Assert.True(Wait(stopped));
        }

        [Fact]
        public void TriggerDeliversCodesAndImages()
        {
            // Codes arrive once per shot, so they are queued, while the image events only need
            // their first occurrence.
            var codes = new BlockingCollection<string>();
            var image = Source<Image>();
            var trigger = Source<ImageData>();
            scanner.ReceiveCodeDataEvent += codes.Add;
            scanner.ReceiveOnlyImageDataEvent += i => image.TrySetResult(i);
            scanner.ReceiveTrigerImageDataEvent += d => trigger.TrySetResult(d);
            Connect();

            Assert.Equal(0, scanner.StartTrigger());
            Assert.True(codes.TryTake(out string first, 5000));
            Assert.Equal("STANDIN-0001", first);
            Assert.Equal(64, Wait(image).Width);
            Assert.Equal("STANDIN-0001", Wait(trigger).code[0].strdata);

            standIn.Device.CodeText = "SHOT-2";
            Assert.Equal(0, scanner.SendCMD("BSSHOOT", 5000));
            Assert.True(codes.TryTake(out string second, 5000));
            Assert.Equal("SHOT-2", second);

            Assert.Equal(0, scanner.StopTrigger());
            // StartTrigger and BSSHOOT each counted one trigger on the device.
            Assert.Equal(2, standIn.Device.TriggerCount);
        }

        [Fact]
        public void AutoFocusAndAutoTune()
        {
            var focal = Source<int>();
            var tuned = Source<LearnResultLib>();
            var stopped = Source<bool>();
            scanner.ReceiveFocalDistanceEvent += f => focal.TrySetResult(f);
            scanner.ReceiveTuneResultEvent += r => tuned.TrySetResult(r);
            scanner.ReceiveStopTuneResultEvent += s => stopped.TrySetResult(s);
            Connect();

            Assert.Equal(0, scanner.StartAutoFocus());
            Assert.Equal(350, Wait(focal));
            // keyLearning is signalled once the focus run ends; IsAutoFocusSuccess is read only
            // after that.
            Assert.True(scanner.keyLearning.WaitOne(5000));
            Assert.True(scanner.IsAutoFocusSuccess);

            // Set before StartAutoTune so the tune result must carry 420 as its exposure.
            standIn.Device.TuneExposure = 420;
            Assert.Equal(0, scanner.StartAutoTune());
            Assert.Equal(420u, Wait(tuned).data.expo);
            Assert.True(scanner.keyLearning.WaitOne(5000));
            Assert.True(scanner.IsOnAutoTuningSuccess);

            Assert.Equal(0, scanner.SendCMD("BSQTUNE", 5000));
            scanner.StopTune();
            // The stop event is awaited after StopTune, which follows BSQTUNE.
            Assert.True(Wait(stopped));
        }

        [Fact]
        public void ReadRateAndReadTimeTests()
        {
            // Each result is tagged with the flag the event gives, so the one-dimensional and
            // two-dimensional tests can be told apart in one queue.
            var results = new BlockingCollection<(string Text, bool Is2D)>();
            var states = new BlockingCollection<bool>();
            scanner.ReceiveTestRateResultEvent += (t, is2D) => results.Add((t, is2D));
            scanner.CbTestState += (ip, on) => states.Add(on);
            Connect();

            Assert.Equal(0, scanner.StratTestF());
            var oneD = Next(results, r => !r.Is2D);
            Assert.Contains("Rate:100.00%", oneD.Text);
            Assert.Equal(0, scanner.StopTest());

            Assert.Equal(0, scanner.StratTestS());
            Assert.Contains("Code:STANDIN-0001", Next(results, r => r.Is2D).Text);
            Assert.Equal(0, scanner.StopTest());

            // Next takes from the queue in arrival order and discards non-matching items, so an on
            // state must be seen before an off state.
            Next(states, on => on);
            Next(states, on => !on);
        }

        private static T Next<T>(BlockingCollection<T> items, Func<T, bool> match)
        {
            while (true)
            {
                // Each take waits up to 5000 ms, so if non-matching items keep arriving the total
                // wait can exceed 5000 ms.
                Assert.True(items.TryTake(out T item, 5000), "no matching event within 5000 ms");
                if (match(item)) return item;
            }
        }

        [Fact]
        public void FactoryResetAndRawCommands()
        {
            var terminal = new BlockingCollection<(string Cmd, string Text)>();
            var simple = Source<(string, string)>();
            scanner.CbMessageTerminalEvent += (c, t) => terminal.Add((c, t));
            scanner.CbSimpleParam += (n, v) => simple.TrySetResult((n, v));
            standIn.Device.SetParam("D", "515", "999");
            Connect();

            Assert.True(scanner.Reset());
            // Reset returned true and brought D|515 from 999 back to 100.
            Assert.Equal("100", standIn.Device.GetParam("D", "515"));

            Assert.Equal(0, scanner.SendCMD("CFGDXXX|518", 5000));
            // The terminal event for the read reports the value 1 for key 518.
            Assert.Equal(("CFGDXXX", "1"), Next(terminal, t => t.Cmd == "CFGDXXX"));
            Assert.Equal(0, scanner.SendCMD("MFRDSNO", 5000));
            Assert.Equal(("SeriesNo", "SN-StandIn-1"), Wait(simple));
            Assert.Equal(0, scanner.SendCMD("CFSDXXX", Encoding.ASCII.GetBytes("518|0"), 5000));
            Assert.Equal("0", standIn.Device.GetParam("D", "518"));
            // With a timeout of 0 the call still returns 0, and Until confirms that the device
            // received STRBOOT.
            Assert.Equal(0, scanner.SendCMD("STRBOOT", 0));
            Until(() => standIn.Device.Commands.Contains("STRBOOT"));
        }

        [Fact]
        public void FirmwareUpgradeThroughTheScanner()
        {
            byte[] firmware = new byte[300000];
            // A fixed seed gives the same firmware bytes on every run.
            new Random(7).NextBytes(firmware);
            Connect();
            // Heartbeats on the link are suspended for the upgrade sequence.
            scanner.Commucation.SuspendHeart = true;

            // UpdateViewModel: StartUpGrade, SendFileInfo, SendFileContent, EndUpGrade.
            Assert.Equal(0, scanner.SendCMD("UGBEGIN", new byte[] { 0x32 }, 5000));
            byte[] name = new byte[64];
            // The name is copied into a 64-byte zero-filled field before the struct is converted
            // to bytes.
            Encoding.ASCII.GetBytes("firmware.bin").CopyTo(name, 0);
            byte[] fileInfo = DataHelper.StructureToByteArray(new UPDATE_FILE_INFO { file_name = name, file_size = (uint)firmware.Length });
            Assert.Equal(0, scanner.SendCMD("UGFILEI", fileInfo, 5000));
            // With this chunk size, 300000 bytes split into 130048, 130048 and 39904 bytes, which
            // gives the three chunks the device must count.
            const int onesize = 130048;
            for (int count = 0; count * onesize < firmware.Length; count++)
            {
                int size = Math.Min(onesize, firmware.Length - count * onesize);
                byte[] head = DataHelper.StructureToByteArray(new UPDATE_FILE_Package { package_NO = (uint)count, package_size = (uint)size });
                // Each chunk is its package header followed by that slice of the firmware.
                Assert.Equal(0, scanner.SendCMD("UGFILET", head.Concat(firmware.Skip(count * onesize).Take(size)).ToArray(), 500));
            }
            // updateerr is cleared right before UGENDXX, so the check below reads only this end
            // step's result.
            scanner.Commucation.updateerr = 0;
            Assert.Equal(0, scanner.SendCMD("UGENDXX", 60000));
            Assert.Equal(0, scanner.Commucation.updateerr);

            Assert.True(standIn.Device.UpgradeFinished);
            Assert.Equal("firmware.bin", standIn.Device.ReceivedFileName);
            Assert.Equal(3, standIn.Device.ReceivedChunks);
            // The device must have reassembled exactly the bytes sent.
            Assert.Equal(firmware, standIn.Device.ReceivedFile);
        }
    }
}
