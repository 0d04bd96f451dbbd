// Stand-in for the scanner device (a device, not a rebuilt SDK): the two wire formats as the
// device reads and writes them. It answers nothing itself; StandInDevice and StandInScanner use
// these helpers to cut incoming bytes into frames and to build their replies.
//   New protocol: 0x02 '|' LLLLLLLL <body> CCCCCC '|' 0x03, L = body length (8 ASCII digits),
//                 C = checksum16 of the body (6 ASCII digits), body "|CMD|args...|".
//   Old protocol: 0x55 b1 b2 T len(4, LE) <data> chk(4, LE) 0xAA, chk = ((sum>>16)+sum)&0xFFFF.
using System;
using System.Text;

namespace ScannerStandIn
{
    /// <summary>Builds new-protocol frames.</summary>
    public static class NewFrame
    {
        /// <summary>(sum >> 16) + (sum &amp; 0xFFFF) over the body bytes, as a ushort.</summary>
        public static ushort CheckSum16(byte[] data, int offset, int count)
        {
            int sum = 0;
            for (int i = offset; i < offset + count; i++) sum += data[i];
            return (ushort)((sum >> 16) + (sum & 0xFFFF));
        }

        /// <summary>Wraps a body (which starts and ends with '|') into a frame.</summary>
        public static byte[] Wrap(byte[] body)
        {
            byte[] frame = new byte[10 + body.Length + 8];
            frame[0] = 0x02;
            frame[1] = (byte)'|';
            Encoding.ASCII.GetBytes(body.Length.ToString("D8")).CopyTo(frame, 2);
            body.CopyTo(frame, 10);
            Encoding.ASCII.GetBytes(CheckSum16(body, 0, body.Length).ToString("D6")).CopyTo(frame, 10 + body.Length);
            frame[frame.Length - 2] = (byte)'|';
            frame[frame.Length - 1] = 0x03;
            return frame;
        }

        /// <summary>Reply <c>|ST|CMD|CODE|</c>, or <c>|ST|CMD|CODE|payload|</c> when a payload is given.</summary>
        public static byte[] Reply(string status, string cmd, string code, byte[] payload = null)
            => Wrap(Body("|" + status + "|" + cmd + "|" + code + "|", payload));

        /// <summary>Request <c>|CMD|</c> or <c>|CMD|raw|</c>, as the SDK sends it (handy for test clients).</summary>
        public static byte[] Request(string cmd, byte[] raw = null) => Wrap(Body("|" + cmd + "|", raw));

        private static byte[] Body(string head, byte[] payload)
        {
            byte[] h = Encoding.UTF8.GetBytes(head);
            if (payload == null) return h;
            byte[] body = new byte[h.Length + payload.Length + 1];
            h.CopyTo(body, 0);
            payload.CopyTo(body, h.Length);
            body[body.Length - 1] = (byte)'|';
            return body;
        }
    }

    /// <summary>One received new-protocol request: the command word and the bytes after it.</summary>
    public sealed class NewRequest
    {
        /// <summary>Command word, e.g. "CFSAXXX".</summary>
        public string Cmd { get; private set; }
        /// <summary>Bytes between the '|' after the command and the body's last '|' (may hold '|').</summary>
        public byte[] Raw { get; private set; }
        /// <summary>Raw decoded as UTF-8.</summary>
        public string Text => Encoding.UTF8.GetString(Raw);
        /// <summary>Text split on '|'; an empty Raw gives no fields.</summary>
        public string[] Fields => Raw.Length == 0 ? new string[0] : Text.Split('|');

        /// <summary>Parses a body "|CMD|" or "|CMD|raw|"; null when it has no command word.</summary>
        public static NewRequest Parse(byte[] body)
        {
            int end = Array.IndexOf(body, (byte)'|', 1);
            if (end <= 1) return null;
            int rawLength = Math.Max(0, body.Length - 1 - (end + 1));
            byte[] raw = new byte[rawLength];
            Array.Copy(body, end + 1, raw, 0, rawLength);
            return new NewRequest { Cmd = Encoding.ASCII.GetString(body, 1, end - 1), Raw = raw };
        }
    }

    /// <summary>One old-protocol frame.</summary>
    public sealed class OldPacket
    {
        /// <summary>Byte 1 and byte 2 of the frame (CommTool.Package writes cmd[1] then cmd[0]).</summary>
        public byte B1, B2;
        /// <summary>Transfer type byte (0 request, 1 reply).</summary>
        public byte Type;
        public byte[] Data;

        /// <summary>True when the command bytes hold <paramref name="number"/> as CommTool.Package writes it (B2 = hi, B1 = lo).</summary>
        public bool Is(int number) => ((B2 << 8) | B1) == number;

        /// <summary>Builds a frame with the command bytes at [1] and [2] as given.</summary>
        public static byte[] Build(byte b1, byte b2, byte type, byte[] data)
        {
            data = data ?? new byte[0];
            byte[] frame = new byte[8 + data.Length + 5];
            frame[0] = 0x55;
            frame[1] = b1;
            frame[2] = b2;
            frame[3] = type;
            BitConverter.GetBytes((uint)data.Length).CopyTo(frame, 4);
            data.CopyTo(frame, 8);
            BitConverter.GetBytes(CheckSum(data, 0, data.Length)).CopyTo(frame, 8 + data.Length);
            frame[frame.Length - 1] = 0xAA;
            return frame;
        }

        /// <summary>Frame for command number hi:lo as the SDK reads it back (head[2] = hi, head[1] = lo).</summary>
        public static byte[] Build(int number, byte[] data) => Build((byte)number, (byte)(number >> 8), 1, data);

        internal static uint CheckSum(byte[] data, int offset, int count)
        {
            long sum = 0;
            for (int i = offset; i < offset + count; i++) sum += data[i];
            return (uint)(((sum >> 16) + sum) & 0xFFFF);
        }
    }

    /// <summary>
    /// Collects received bytes and cuts complete frames out of them. Bytes that cannot start a
    /// valid frame are skipped one at a time, so the reader resynchronises after garbage.
    /// </summary>
    public sealed class FrameBuffer
    {
        private const int MaxBody = 10_000_000;
        private byte[] buf = new byte[64 * 1024];
        private int start, end;

        public void Append(byte[] data, int count)
        {
            if (start == end) start = end = 0;
            if (end + count > buf.Length)
            {
                int used = end - start;
                byte[] target = used + count > buf.Length ? new byte[Math.Max(buf.Length * 2, used + count)] : buf;
                Array.Copy(buf, start, target, 0, used);
                buf = target;
                start = 0;
                end = used;
            }
            Array.Copy(data, 0, buf, end, count);
            end += count;
        }

        /// <summary>Takes the next complete new-protocol frame and returns its body.</summary>
        public bool TryNextNew(out byte[] body)
        {
            body = null;
            while (true)
            {
                int p = Array.IndexOf(buf, (byte)0x02, start, end - start);
                if (p < 0) { start = end; return false; }
                start = p;
                if (end - p < 11) return false;
                string digits = Encoding.ASCII.GetString(buf, p + 2, 8);
                if (buf[p + 1] != '|' || !int.TryParse(digits, out int len) || len < 2 || len > MaxBody || buf[p + 10] != '|')
                {
                    start++;
                    continue;
                }
                if (end - p < 10 + len + 8) return false;
                int tail = p + 10 + len;
                bool ok = buf[tail - 1] == '|' && buf[tail + 6] == '|' && buf[tail + 7] == 0x03
                    && ushort.TryParse(Encoding.ASCII.GetString(buf, tail, 6), out ushort sum)
                    && sum == NewFrame.CheckSum16(buf, p + 10, len);
                if (!ok)
                {
                    Console.WriteLine("[stand-in] dropped a bad new-protocol frame");
                    start++;
                    continue;
                }
                body = new byte[len];
                Array.Copy(buf, p + 10, body, 0, len);
                start = tail + 8;
                return true;
            }
        }

        /// <summary>Takes the next complete old-protocol frame.</summary>
        public bool TryNextOld(out OldPacket packet)
        {
            packet = null;
            while (true)
            {
                int p = Array.IndexOf(buf, (byte)0x55, start, end - start);
                if (p < 0) { start = end; return false; }
                start = p;
                if (end - p < 8) return false;
                uint len = BitConverter.ToUInt32(buf, p + 4);
                if (buf[p + 3] > 1 || len > MaxBody) { start++; continue; }
                if (end - p < 8 + len + 5) return false;
                int tail = p + 8 + (int)len;
                if (buf[tail + 4] != 0xAA || BitConverter.ToUInt32(buf, tail) != OldPacket.CheckSum(buf, p + 8, (int)len))
                {
                    Console.WriteLine("[stand-in] dropped a bad old-protocol frame");
                    start++;
                    continue;
                }
                byte[] data = new byte[len];
                Array.Copy(buf, p + 8, data, 0, (int)len);
                packet = new OldPacket { B1 = buf[p + 1], B2 = buf[p + 2], Type = buf[p + 3], Data = data };
                start = tail + 5;
                return true;
            }
        }
    }
}
