/*
 * Frames outgoing packets, parses incoming ones and offers hex and byte conversion helpers.
 * Package builds a frame of an 8-byte header, the payload, a 4-byte checksum and a 0xAA end byte.
 * The Header and Body properties parse a frame with that layout in two steps. Header must be
 * assigned first because it supplies the length that Body is checked against, and each setter
 * clears the fields derived from it. The static little-endian converters serve both directions, so
 * length fields read back as they were written.
 */
using System;
using System.Linq;
using System.Text;
namespace UpdataDevice.Communication
{
    public class CommTool
    {
        private byte[] header = null;

        /// <summary>
        /// 响应包头
        /// </summary>
        public byte[] Header
        {
            get { return header; }
            set
            {
                header = value;

                // A null header silently resets every parsed field, ready for the next frame.
                if (header == null)
                {
                    header = null;
                    cmd = null;
                    datalen = 0;
                    body = null;
                    data = null;
                }
                else if (header != null && header.Length == 8 && header[0] == 0x55)
                {
                    byte[] tempData = new byte[4];
                    Buffer.BlockCopy(header, 4, tempData, 0, 4);
                    datalen = ConvertByteArrayToLong(tempData);

                    // Swapping bytes 1 and 2 reverses the order Package uses, so a cmd passed to
                    // Package comes back unchanged in Cmd.
                    cmd = new byte[2];
                    cmd[0] = header[2];
                    cmd[1] = header[1];

                    body = null;
                    data = null;
                }
                else
                {
                    Console.WriteLine("无效包头" + BitConverter.ToString(header) + "\r\n\r\n");
                    header = null;
                    cmd = null;
                    datalen = 0;
                    body = null;
                    data = null;
                }
            }
        }

        /// <summary>
        /// 包头中命令命令
        /// </summary>
        private byte[] cmd = null;
        /// <summary>
        /// 包头命令
        /// </summary>
        public byte[] Cmd
        {
            get { return cmd; }
            set { cmd = value; }
        }

        private long datalen = 0;
        /// <summary>
        /// 包头中数据长度
        /// </summary>
        public long Datalen
        {
            get { return datalen; }
            set { datalen = value; }
        }

        private byte[] body = null;

        /// <summary>
        /// 包体（检测到包体长度大于包尾4字节后就解析出Data）
        /// </summary>
        public byte[] Body
        {
            get { return body; }
            set
            {
                body = value;

                if (body == null)
                {
                    body = null;
                    data = null;
                }
                else if (body != null && body.Length >= 5)
                {
                    bool blflag = ValidData();
                    if (blflag)
                    {
                        Console.WriteLine("数据验证成功", true);
                        // Data is the first Datalen bytes of the body; validation has already
                        // guaranteed that at least that many bytes are present.
                        data = new byte[datalen];
                        Buffer.BlockCopy(body, 0, data, 0, Convert.ToInt32(datalen));
                    }
                    else
                    {
                        Console.WriteLine("数据验证失败，全部清空忽略");
                        header = null;
                        cmd = null;
                        datalen = 0;
                        body = null;
                        data = null;

                    }
                }
                else
                {
                    Console.WriteLine("未知异常");
                    body = null;
                    data = null;
                }
            }
        }
        /// <summary>
        /// Checks sizes and the end marker only: Datalen must be non-negative, the body must hold
        /// at least Datalen + 5 bytes, and its last byte must be 0xAA. The checksum bytes are not
        /// recomputed.
        /// </summary>
        private bool ValidData()
        {
            if (body == null)
            {
                Console.WriteLine(string.Format("验证失败，包体为空"));
                return false;
            }
            else if (body == null || body.Length < 5 || datalen < 0 || body.Length - 5 < datalen || body[body.Length - 1] != 0xAA)
            {
                byte[] startbytes = new byte[5];
                byte[] endbytes = new byte[5];

                // Slices are copied only for bodies longer than 10 bytes, and shorter ones log
                // zeros; the end slice leaves out the final byte.
                if (body.Length > 10)
                {
                    Buffer.BlockCopy(body, 0, startbytes, 0, 5);
                    Buffer.BlockCopy(body, body.Length - 6, endbytes, 0, 5);
                }
                Console.WriteLine(string.Format("长度及包尾验证失败，包体长度：{0}，包体头：{1}，包体尾：{2}", body.Length, BitConverter.ToString(startbytes), BitConverter.ToString(endbytes)));
                return false;
            }
            else
            {
                return true;
            }
        }
        private byte[] data = null;

        /// <summary>
        /// 包体中有效数据
        /// </summary>
        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }
        /// <summary>
        /// 16进制字符串转Byte数组
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static byte[] HexStringToByteArray(string s)
        {
            // Spaces are removed, then each pair of characters is parsed as one hex byte, so "0A
            // FF" gives {0x0A, 0xFF}. A parse error, including a lone last character in odd-length
            // input, is caught; the bytes converted before it are returned and the rest stay zero.
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            try
            {
                for (int i = 0; i < s.Length; i += 2)
                {
                    buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
                }
            }
            catch (Exception)
            {
            }
            return buffer;
        }
        /// <summary>
        /// BytesToString
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ByteToHexString(byte[] bytes)
        {
            // Produces lowercase two-digit hex without separators, e.g. {0x0A, 0xFF} gives "0aff";
            // null or empty input gives an empty string.
            StringBuilder result = new StringBuilder();
            if (bytes != null && bytes.Length != 0)
            {
                foreach (byte b in bytes)
                {
                    result.Append(b.ToString("x2"));
                }
            }
            return result.ToString();
        }
        /// <summary>
        /// 长整型数据 - 》 4字节数组（低字节在前（小端在前）
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        static byte[] ConvertLongToByteArray(long m)
        {
            // Keeps only the low 32 bits, least significant byte first: 0x1234 gives {0x34, 0x12,
            // 0x00, 0x00}.
            byte[] arry = new byte[4];
            arry[0] = (Byte)(m & 0xFF);
            arry[1] = (Byte)((m >> 8) & 0xFF);
            arry[2] = (Byte)((m >> 16) & 0xFF);
            arry[3] = (Byte)((m >> 24) & 0xFF);
            return arry;
        }

        /// <summary>
        /// 将byte数组转换成长整型数据(低字节在前（小端在前）)
        /// </summary>
        /// <param name="arry"></param>
        /// <returns></returns>
        public static long ConvertByteArrayToLong(byte[] arry)
        {
            // Reads up to four bytes little-endian and ignores any beyond the fourth; a shorter
            // array is treated as having zero high bytes.
            long s = 0;
            if (arry.Length >= 1)
                s = s + arry[0];
            if (arry.Length >= 2)
                s = s + arry[1] * 0x100;
            if (arry.Length >= 3)
                s = s + arry[2] * 0x10000;
            // The long multiplier keeps a high byte of 0x80 or more from overflowing int, so {0,
            // 0, 0, 0xFF} yields 4278190080 and not a negative value.
            if (arry.Length >= 4)
                s = s + arry[3] * 0x1000000L;
            return s;
        }

        /// <summary>
        /// 封包
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Package(byte[] cmd, TransType transtype, byte[] data)
        {
            int datalen = 0;
            if (data != null)
                datalen = data.Length;

            // Frame size is 8 header bytes, the payload, 4 checksum bytes and the end byte: a
            // 3-byte payload gives 16 bytes, and null data gives 13.
            int len = 8 + datalen + 4 + 1;
            // cmd must have at least two bytes; they are stored swapped, with cmd[0] at offset 2
            // and cmd[1] at offset 1.
            byte[] package = new byte[len];

            package[0] = 0x55;
            package[2] = cmd[0];
            package[1] = cmd[1];
            // The transfer type goes into byte 3; Convert.ToByte throws OverflowException if its
            // numeric value is outside 0 to 255.
            var btrans = Convert.ToByte((int)transtype);
            package[3] = btrans;
            byte[] datalenbytes = ConvertLongToByteArray(datalen);
            Buffer.BlockCopy(datalenbytes, 0, package, 4, 4);

            // The checksum is the plain sum of the payload bytes, so an empty or null payload
            // yields 0.
            long checksum = 0;
            //包体
            if (data != null && data.Length > 0)
            {
                Buffer.BlockCopy(data, 0, package, 8, data.Length);
                foreach (var b in data)
                    checksum += Convert.ToInt16(b);
            }

            long checksumtotal = 0;
            // Addition binds tighter than &, so this is ((checksum >> 16) + checksum) & 0xFFFF: a
            // sum of 0x10002 becomes (0x1 + 0x10002) & 0xFFFF = 0x0003.
            checksumtotal = (checksum >> 16) + checksum & 0xFFFF;

            //包尾校验
            byte[] checkSumbytes = ConvertLongToByteArray(checksumtotal);
            package[len - 5] = checkSumbytes[0];
            package[len - 4] = checkSumbytes[1];
            package[len - 3] = checkSumbytes[2];
            package[len - 2] = checkSumbytes[3];

            package[len - 1] = 0xAA;
            // The checksum occupies the four bytes before the 0xAA end byte, little-endian, and
            // its upper two bytes are always zero because of the 0xFFFF mask.
            return package;
        }
        /// <summary>
        /// 解析包
        /// </summary>
        /// <param name="package"></param>
        private static byte[] UnPackage(byte[] cmd, TransType transtype, byte[] package)
        {
            return null;
        }

        /// <summary>
        /// 正则表达式验证
        /// </summary>
        /// <param name="key"></param>
        /// <param name="RegexPattern"></param>
        /// <returns></returns>
        public static bool RegexHandler(char key, string RegexPattern)  //利用正则表达式验证输入
        {
            // The key becomes a one-character string, and the result is whether the pattern finds
            // any match in it.
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(key.ToString(), RegexPattern);
            if (!m.Success)
            {
                return false;
            }
            return true;
        }
    }
}
