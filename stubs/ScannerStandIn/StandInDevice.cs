// Stand-in for the scanner device (a device, not a rebuilt SDK): the state of one device and
// its answers to new-protocol commands. Every answer is computed from that state:
//   EXCONNX, EXHTBTX -> |OK|cmd|00|            SRDVICE -> |OK|SRDVICE|00|<DEVICE_INFO>|
//   CFLCONF -> OK + JSON {"D":{},"S":{},"N":{},"M":{},"L":[8]} from the stored parameters
//   CFSAXXX |S|key|val|... and CFSDXXX |key|val| store values (ER <RefuseCode> for ReadOnlyKeys,
//   ER 01 unknown section/key, ER 02 bad format); CFGAXXX |S|key|...| and CFGDXXX |key| read them
//   BSRVIEW -> OK, then AS frames with a picture until BSQRVIW -> AS
//   BSLONXX/BSSHOOT -> OK, then RQ OPDECRE (code text) and RQ OPPTIMG (picture); BSLOFFX -> OK
//   BSFTUNE -> OK, AS focal distance (or code 18); BSTUNEX -> OK, AS {"id":n,"data":{lib}} (or 19)
//   BSQTUNE -> OK + AS; BSTESTF/BSTESTS -> OK, AS result text every interval until BSQTEST -> AS
//   STRESET -> OK and factory parameters; STTREAD, MFRDSNO, MFRDMAC, MFDRDID, MFRDDAC -> values
//   UGBEGIN, UGFILEI, UGFILET, UGSTOPX -> OK (or ER); UGENDXX -> OK, then AS 00 or ER <code>
//   any other command -> |OK|cmd|00|
// Error codes of the upgrade: 01 not begun, 02 bad length, 03 chunk out of order or before the
// file info, 04 received size differs from the announced size, or EndErrorCode when set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace ScannerStandIn
{
    public sealed class StandInDevice
    {
        private readonly object gate = new object();
        private readonly Dictionary<string, SortedDictionary<string, string>> flat = new Dictionary<string, SortedDictionary<string, string>>();
        private readonly List<SortedDictionary<string, string>> libs = new List<SortedDictionary<string, string>>();
        private readonly SortedDictionary<string, List<SortedDictionary<string, string>>> multi = new SortedDictionary<string, List<SortedDictionary<string, string>>>();
        private readonly List<string> commands = new List<string>();
        private MemoryStream file = new MemoryStream();
        private bool upgradeBegun;
        private int upgradeFault;
        private int heartbeats, triggers, tunes, frames;

        public StandInDevice(DeviceIdentity identity)
        {
            Identity = identity ?? new DeviceIdentity();
            ResetConfig();
        }

        public DeviceIdentity Identity { get; }
        public string Ip => Identity.Ip;

        /// <summary>Keys "S|key" (e.g. "D|515", "L|00002") whose set is refused with RefuseCode.</summary>
        public HashSet<string> ReadOnlyKeys { get; } = new HashSet<string>();
        public int RefuseCode { get; set; } = 5;
        /// <summary>When not 0, UGENDXX (and the old end frame) fails with this code.</summary>
        public int EndErrorCode { get; set; }
        /// <summary>Text of the code the device "reads" (OPDECRE, pictures, test results).</summary>
        public string CodeText { get; set; } = "STANDIN-0001";
        public int CodeType { get; set; } = 1;
        /// <summary>Result of BSFTUNE; 0 or less makes the focus fail (AS code 18).</summary>
        public int FocalDistance { get; set; } = 350;
        /// <summary>Exposure found by BSTUNEX; TuneFails makes it answer AS code 19.</summary>
        public int TuneExposure { get; set; } = 270;
        public bool TuneFails { get; set; }
        public double Temperature { get; set; } = 36.5;
        public byte DeviceType { get; set; } = 1;
        /// <summary>When true the device answers no TCP command at all (like a hung device).</summary>
        public bool Silent { get; set; }
        /// <summary>Gap between an OK and the AS/RQ that follows it.</summary>
        public int ReplyGapMs { get; set; } = 80;
        /// <summary>Interval of preview frames and read-rate results.</summary>
        public int StreamIntervalMs { get; set; } = 100;

        public int HeartbeatCount => heartbeats;
        public int TriggerCount => triggers;
        /// <summary>Commands received, in order: TCP command words, "UDP:CFCEIPX", old frames as "OLD:n" (n = the smaller of the two byte orders).</summary>
        public string[] Commands { get { lock (commands) return commands.ToArray(); } }

        public byte UpgradeKind { get; private set; }
        public string ReceivedFileName { get; private set; }
        public long AnnouncedFileSize { get; private set; } = -1;
        public int ReceivedChunks { get; private set; }
        /// <summary>True after an end command that found the whole file.</summary>
        public bool UpgradeFinished { get; private set; }
        public bool UpgradeAborted { get; private set; }
        public byte[] ReceivedFile { get { lock (gate) return file.ToArray(); } }

        // ---------------------------------------------------------------- parameters

        /// <summary>Back to factory parameters (also done by STRESET).</summary>
        public void ResetConfig()
        {
            lock (gate)
            {
                flat["D"] = Dict("000", "1", "040", "1", "090", "1", "150", "1", "200", "1", "201", "1", "500", "1000",
                    "515", "100", "516", "2", "517", "60", "518", "1", "519", "50");
                flat["S"] = Dict("000", "0", "060", "350", "100", "1", "150", "0", "170", "start", "171", "stop");
                flat["N"] = Dict("001", Ip2U("255.255.255.0"), "002", Ip2U("127.0.0.1"), "003", "0", "101", "115200",
                    "400", "1", "401", "1", "402", "1", "403", "group1", "450", "0");
                flat["N"]["000"] = Ip2U(Ip);
                libs.Clear();
                for (int i = 0; i < 8; i++)
                    libs.Add(Dict("000", i == 0 ? "1" : "0", "001", "1", "002", "270", "003", "1", "004", "0",
                        "005", "0", "006", "1000", "007", "0", "008", "0", "009", ""));
                multi.Clear();
                multi["000"] = new List<SortedDictionary<string, string>> { Dict("000", "0"), Dict("000", "0") };
                multi["001"] = new List<SortedDictionary<string, string>> { Dict("000", "0", "001", "0", "002", "0", "003", "0", "004", "0", "005", "", "006", "") };
                multi["002"] = new List<SortedDictionary<string, string>> { Dict("000", "0", "001", "", "002", "") };
                foreach (string g in new[] { "003", "004", "005" }) multi[g] = new List<SortedDictionary<string, string>>();
            }
        }

        /// <summary>Stored value, or null. Section D/S/N: key "515"; L: "IIkkk"; M: "gggIIIkkk".</summary>
        public string GetParam(string section, string key)
        {
            lock (gate)
            {
                var slot = Slot(section, key, false, out string prop);
                return slot != null && slot.TryGetValue(prop, out string v) ? v : null;
            }
        }

        public bool SetParam(string section, string key, string value)
        {
            lock (gate)
            {
                var slot = Slot(section, key, true, out string prop);
                if (slot == null) return false;
                slot[prop] = value;
                return true;
            }
        }

        /// <summary>The CFLCONF payload: {"D":{..},"S":{..},"N":{..},"M":{..},"L":[..]}.</summary>
        public string ConfigJson()
        {
            lock (gate)
            {
                var root = new JsonObject();
                foreach (string s in new[] { "D", "S", "N" }) root[s] = ToJson(flat[s]);
                var m = new JsonObject();
                foreach (var g in multi) m[g.Key] = new JsonArray(g.Value.Select(x => (JsonNode)ToJson(x)).ToArray());
                root["M"] = m;
                root["L"] = new JsonArray(libs.Select(x => (JsonNode)ToJson(x)).ToArray());
                return root.ToJsonString(Picture.Json);
            }
        }

        private SortedDictionary<string, string> Slot(string section, string key, bool create, out string prop)
        {
            prop = key;
            if (string.IsNullOrEmpty(key)) return null;
            if (flat.TryGetValue(section ?? "", out var d)) return d;
            if (section == "L" && key.Length == 5 && int.TryParse(key.Substring(0, 2), out int li) && li < libs.Count)
            {
                prop = key.Substring(2);
                return libs[li];
            }
            if (section == "M" && key.Length == 9 && int.TryParse(key.Substring(3, 3), out int mi)
                && multi.TryGetValue(key.Substring(0, 3), out var list) && mi < 64)
            {
                while (create && list.Count <= mi) list.Add(new SortedDictionary<string, string>());
                prop = key.Substring(6);
                return mi < list.Count ? list[mi] : null;
            }
            return null;
        }

        private static SortedDictionary<string, string> Dict(params string[] kv)
        {
            var d = new SortedDictionary<string, string>(StringComparer.Ordinal);
            for (int i = 0; i + 1 < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        private static JsonObject ToJson(SortedDictionary<string, string> d)
        {
            var o = new JsonObject();
            foreach (var kv in d)
                o[kv.Key] = Regex.IsMatch(kv.Value, "^-?(0|[1-9][0-9]{0,17})$") ? JsonValue.Create(long.Parse(kv.Value)) : JsonValue.Create(kv.Value);
            return o;
        }

        /// <summary>IPv4 text to the uint the SDK uses (first octet in the low byte).</summary>
        public static string Ip2U(string ip) => BitConverter.ToUInt32(IPAddress.Parse(ip).GetAddressBytes(), 0).ToString();

        // ---------------------------------------------------------------- network (UDP side)

        /// <summary>Adopts new network settings (after an accepted CFCEIPX).</summary>
        internal void ApplyNet(string ip, uint mask, uint gateway, byte dhcp)
        {
            lock (gate)
            {
                Identity.Ip = ip;
                flat["N"]["000"] = Ip2U(ip);
                flat["N"]["001"] = mask.ToString();
                flat["N"]["002"] = gateway.ToString();
                flat["N"]["003"] = dhcp.ToString();
            }
        }

        /// <summary>BSNDLIS payload, from the N section (400 action, 401 station, 402 readNum, 403 group).</summary>
        internal string NetworkListJson()
        {
            int N(string k) => int.TryParse(GetParam("N", k), out int v) ? v : 0;
            var entry = new JsonObject
            {
                ["action"] = N("400"),
                ["stationId"] = N("401"),
                ["readNum"] = N("402"),
                ["groupName"] = GetParam("N", "403") ?? "",
                ["ipAddr"] = Ip,
                ["deviceType"] = (int)DeviceType,
            };
            return new JsonObject { ["id"] = N("401"), ["data"] = new JsonArray(entry) }.ToJsonString(Picture.Json);
        }

        // ---------------------------------------------------------------- firmware upgrade

        internal void BeginUpgrade(byte kind)
        {
            lock (gate)
            {
                file = new MemoryStream();
                UpgradeKind = kind;
                ReceivedFileName = null;
                AnnouncedFileSize = -1;
                ReceivedChunks = 0;
                UpgradeFinished = UpgradeAborted = false;
                upgradeFault = 0;
                upgradeBegun = true;
            }
        }

        /// <summary>UPDATE_FILE_INFO: file_name[64] + uint32 LE file_size. Returns an error code or 0.</summary>
        internal int FileInfo(byte[] raw)
        {
            lock (gate)
            {
                if (!upgradeBegun) return 1;
                if (raw.Length != 68) return upgradeFault = 2;
                int n = Array.IndexOf(raw, (byte)0);
                ReceivedFileName = Encoding.ASCII.GetString(raw, 0, n < 0 || n > 64 ? 64 : n);
                AnnouncedFileSize = BitConverter.ToUInt32(raw, 64);
                return 0;
            }
        }

        /// <summary>uint32 package_NO + uint32 package_size, then the data. Returns an error code or 0.</summary>
        internal int Chunk(byte[] raw)
        {
            lock (gate)
            {
                if (!upgradeBegun) return 1;
                if (raw.Length < 8 || BitConverter.ToUInt32(raw, 4) != raw.Length - 8) return upgradeFault = 2;
                if (AnnouncedFileSize < 0 || BitConverter.ToUInt32(raw, 0) != ReceivedChunks) return upgradeFault = 3;
                file.Write(raw, 8, raw.Length - 8);
                ReceivedChunks++;
                return 0;
            }
        }

        internal int EndUpgrade()
        {
            lock (gate)
            {
                int code = EndErrorCode != 0 ? EndErrorCode
                    : !upgradeBegun ? 1
                    : upgradeFault != 0 ? upgradeFault
                    : file.Length != AnnouncedFileSize ? 4 : 0;
                UpgradeFinished = code == 0;
                upgradeBegun = false;
                return code;
            }
        }

        internal void StopUpgrade()
        {
            lock (gate)
            {
                file = new MemoryStream();
                upgradeBegun = false;
                UpgradeAborted = true;
            }
        }

        internal void Log(string cmd)
        {
            lock (commands) commands.Add(cmd);
        }

        // ---------------------------------------------------------------- TCP commands

        internal void Handle(NewRequest r, Session s)
        {
            string cmd = r.Cmd;
            Log(cmd);
            if (Silent) return;
            byte[] Text(string t) => Encoding.UTF8.GetBytes(t);
            void Later(string status, string code, byte[] payload = null, string word = null)
            {
                s.Pause(ReplyGapMs);
                s.Send(status, word ?? cmd, code, payload);
            }
            switch (cmd)
            {
                case "EXHTBTX": Interlocked.Increment(ref heartbeats); s.Ok(cmd); break;
                case "SRDVICE": s.Send("OK", cmd, "00", Identity.ToBytes()); break;
                case "CFLCONF": s.Send("OK", cmd, "00", Text(ConfigJson())); break;
                case "CFSAXXX":
                case "CFSDXXX": s.Send(Store(cmd, r.Fields), cmd); break;
                case "CFGAXXX": ReadMany(r.Fields, s); break;
                case "CFGDXXX":
                    string value = r.Fields.Length > 0 ? GetParam("D", r.Fields[0]) : null;
                    if (value == null) s.Send("ER", cmd, "01"); else s.Send("OK", cmd, "00", Text(value));
                    break;
                case "BSRVIEW":
                    s.Ok(cmd);
                    s.StartStream(() => NewFrame.Reply("AS", cmd, "00", PictureBytes()), StreamIntervalMs);
                    break;
                case "BSTESTF":
                case "BSTESTS":
                    s.Ok(cmd);
                    int total = 0;
                    s.StartStream(() => NewFrame.Reply("AS", cmd, "00", Text(string.Format(CultureInfo.InvariantCulture,
                        "Total:{0};Good:{0};Rate:100.00%;Code:{1}", ++total, CodeText))), StreamIntervalMs);
                    break;
                case "BSQRVIW":
                case "BSQTEST": s.StopStream(); Later("AS", "00"); break;
                case "BSQTUNE": s.StopStream(); s.Ok(cmd); Later("AS", "00"); break;
                case "BSLONXX":
                case "BSSHOOT":
                    s.Ok(cmd);
                    Interlocked.Increment(ref triggers);
                    Later("RQ", "00", Text(CodeText), "OPDECRE");
                    Later("RQ", "00", PictureBytes(), "OPPTIMG");
                    break;
                case "BSFTUNE":
                    s.Ok(cmd);
                    if (FocalDistance <= 0) { Later("AS", "18"); break; }
                    SetParam("S", "060", FocalDistance.ToString());
                    Later("AS", "00", Text(FocalDistance.ToString()));
                    break;
                case "BSTUNEX":
                    s.Ok(cmd);
                    if (TuneFails) Later("AS", "19"); else Later("AS", "00", Text(TuneResultJson()));
                    break;
                case "STRESET": ResetConfig(); s.Ok(cmd); break;
                case "STTREAD": s.Send("OK", cmd, Temperature.ToString("0.0", CultureInfo.InvariantCulture), Text("0")); break;
                case "MFRDSNO": s.Send("OK", cmd, "00", Text(Identity.SeriesNo)); break;
                case "MFRDMAC": s.Send("OK", cmd, "00", Text(Identity.Mac)); break;
                case "MFDRDID": s.Send("OK", cmd, "00", Text(Identity.DeviceId)); break;
                case "MFRDDAC": s.Send("OK", cmd, "00", Text(GetParam("S", "060") ?? "0")); break;
                case "UGBEGIN":
                    if (r.Raw.Length < 1) s.Send("ER", cmd, "02"); else { BeginUpgrade(r.Raw[0]); s.Ok(cmd); }
                    break;
                case "UGFILEI": s.Send(FileInfo(r.Raw), cmd); break;
                case "UGFILET": s.Send(Chunk(r.Raw), cmd); break;
                case "UGENDXX":
                    // 003 finishes on this OK, 002 on the AS/ER that follows it.
                    s.Ok(cmd);
                    s.Pause(ReplyGapMs);
                    int end = EndUpgrade();
                    s.Send(end == 0 ? "AS" : "ER", cmd, end.ToString("D2"));
                    break;
                case "UGSTOPX": StopUpgrade(); s.Ok(cmd); break;
                default: s.Ok(cmd); break;
            }
        }

        /// <summary>CFSAXXX fields S|key|val|...; CFSDXXX fields key|val (section D). 0 or an error code.</summary>
        private int Store(string cmd, string[] fields)
        {
            var list = fields.ToList();
            int width = cmd == "CFSAXXX" ? 3 : 2;
            while (list.Count % width != 0 && list.Count > 0 && list[list.Count - 1] == "") list.RemoveAt(list.Count - 1);
            if (list.Count == 0 || list.Count % width != 0) return 2;
            lock (gate)
            {
                var sets = new List<string[]>();
                for (int i = 0; i < list.Count; i += width)
                {
                    string section = width == 3 ? list[i] : "D";
                    string key = list[i + width - 2], value = list[i + width - 1].Replace("\0", "");
                    if (ReadOnlyKeys.Contains(section + "|" + key)) return RefuseCode;
                    if (Slot(section, key, false, out _) == null && !(section == "M" && key.Length == 9)) return 1;
                    sets.Add(new[] { section, key, value });
                }
                foreach (var set in sets)
                    if (!SetParam(set[0], set[1], set[2])) return 1;
            }
            return 0;
        }

        /// <summary>CFGAXXX fields S|key|S|key|... -> |OK|CFGAXXX|00|S|key|val|...|.</summary>
        private void ReadMany(string[] fields, Session s)
        {
            var list = fields.Where(f => f != "").ToList();
            var sb = new StringBuilder();
            for (int i = 0; i + 1 < list.Count; i += 2)
            {
                string v = GetParam(list[i], list[i + 1]);
                if (v == null) { s.Send("ER", "CFGAXXX", "01"); return; }
                sb.Append(sb.Length == 0 ? "" : "|").Append(list[i]).Append('|').Append(list[i + 1]).Append('|').Append(v);
            }
            if (sb.Length == 0 || list.Count % 2 != 0) { s.Send("ER", "CFGAXXX", "02"); return; }
            s.Send("OK", "CFGAXXX", "00", Encoding.UTF8.GetBytes(sb.ToString()));
        }

        private byte[] PictureBytes()
        {
            int frame = Interlocked.Increment(ref frames);
            int focus = int.TryParse(GetParam("S", "060"), out int f) ? f : 0;
            return Encoding.UTF8.GetBytes(Picture.DecoderJson(CodeText, frame, focus, CodeType));
        }

        private string TuneResultJson()
        {
            lock (gate)
            {
                var lib = new SortedDictionary<string, string>(libs[0], StringComparer.Ordinal);
                lib["000"] = "1";
                lib["002"] = TuneExposure.ToString();
                return new JsonObject { ["id"] = ++tunes, ["data"] = ToJson(lib) }.ToJsonString(Picture.Json);
            }
        }
    }
}
