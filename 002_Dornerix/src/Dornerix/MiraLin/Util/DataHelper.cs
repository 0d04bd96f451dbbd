/*
 * Static helpers that turn strings into bytes and back, pack integers little-endian, compute XOR
 * and additive checksums, and copy marshalled structures to and from byte arrays. They keep no
 * state. The two string parsers catch format errors and return partly filled buffers.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Text;


namespace Dornerix.MiraLin.Util
{
    public class DataHelper
    {
        /// <summary>
        /// 16进制字符串转换为字节数组
        /// </summary>
        public static byte[] HexStringToByteArray(string s)
        {
            // Spaces are stripped, and each pair of characters is parsed as hex into a buffer of
            // Length/2 bytes. A bad pair or a trailing odd character ends the loop in the catch,
            // so "0AZZ01" gives {0x0A, 0, 0}.
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            try
            {
                for (int i = 0; i < s.Length; i += 2)
                    buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            }
            catch { }
            return buffer;
        }


        public static byte[] StringToByteArray(string s)
        {
            // Each character becomes one byte holding its digit value, so "1 2 3" gives {1, 2, 3}.
            // A non-digit stops parsing and leaves the later bytes zero.
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length];
            try
            {
                for (int i = 0; i < s.Length; i++)
                    buffer[i] = byte.Parse(s.Substring(i, 1));
            }
            catch { }
            return buffer;
        }

        /// <summary>
        /// Writes lowercase hex, two digits per byte, with no separator; null or empty input gives
        /// "". A call with only the array binds here, not to the overload with the optional
        /// separator.
        /// </summary>
        public static string ByteToHexString(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder();
            if (bytes != null && bytes.Length != 0)
            {
                foreach (byte b in bytes)
                    hex.Append(b.ToString("x2"));
            }

            return hex.ToString();
        }

        /// <summary>
        /// Writes decimal text with no separator, so {1, 23} and {12, 3} both give "123".
        /// </summary>
        public static string ByteToString(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder();
            if (bytes != null && bytes.Length != 0)
            {
                foreach (byte b in bytes)
                    hex.Append(b.ToString());
            }

            return hex.ToString();
        }

        //long转byte类型  
        public static byte[] ConvertLongToByteArray(long m)
        {
            // Keeps the low 32 bits, least significant byte first, so 258 gives {2, 1, 0, 0};
            // higher bits of m are dropped.
            byte[] arry = new byte[4];
            arry[0] = (byte)(m & 0xFF);
            arry[1] = (byte)((m >> 8) & 0xFF);
            arry[2] = (byte)((m >> 16) & 0xFF);
            arry[3] = (byte)((m >> 24) & 0xFF);
            return arry;
        }

        //byte转long类型  
        public static long ConvertByteArrayToLong(byte[] arry)
        {
            // Reads at most four bytes, little-endian, and an empty array gives 0. The top byte
            // uses a long multiplier because 255 * 16777216 exceeds int.MaxValue.
            long m = 0;
            if (arry.Length >= 1)
            {
                m += arry[0];
            }
            if (arry.Length >= 2)
            {
                m += arry[1] * 256;
            }
            if (arry.Length >= 3)
            {
                m += arry[2] * 65536;
            }
            if (arry.Length >= 4)
            {
                m += arry[3] * 16777216L;
            }
            return m;
        }

        /// <summary>
        /// 获取数据校验和
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte GetCheckSum(byte[] data)
        {
            // XOR of all bytes, so {0x01, 0x03} gives 0x02 and an empty array gives 0.
            byte temp = 0x0;
            for (int i = 0; i < data.Length; i++)
            {
                temp ^= data[i];
            }
            return temp;
        }


        /// <summary>
        /// 获取16位数据校验和
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ushort GetCheckSum16(byte[] data)
        {
            int sum = 0;
            ushort check = 0x0;
            for (int i = 0; i < data.Length; i++)
            {
                sum = sum + data[i];
            }
            // Folds the carry above 16 bits into the low half once, so a byte sum of 0x10005 gives
            // 0x0006.
            check = (ushort)((sum >> 16) + (sum & 0xffff));
            return check;
        }


        /// <summary>
        ///  字节数组转换为16进制字符串
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="spiltchar">分割符</param>
        /// <returns></returns>
        public static string ByteToHexString(byte[] bytes, string spiltchar = null)
        {
            StringBuilder hex = new StringBuilder();
            if (bytes != null && bytes.Length != 0)
            {
                foreach (byte b in bytes)
                {
                    // The separator goes before every byte but the first, so {0x0A, 0xFF} with " "
                    // gives "0a ff".
                    if (spiltchar != null && hex.Length > 0)
                        hex.Append(spiltchar);
                    hex.Append(b.ToString("x2"));
                }
            }
            return hex.ToString();
        }

        /// <summary>
        /// 将10进制数转换为bytesNum位数组表示
        /// </summary>
        /// <param name="num"></param>
        /// <param name="bytesNum">转换后数组长度</param>
        /// <returns></returns>
        public static byte[] IntToBytes(int num, ushort bytesNum)
        {
            // The decimal text is cut to its first bytesNum characters or left-padded with '0': 42
            // with 4 gives "0042", and 12345 with 3 gives "123". It is then encoded one byte per
            // digit.
            string newNum = num.ToString().Length > bytesNum ? num.ToString().Substring(0, bytesNum) : num.ToString().PadLeft(bytesNum, '0');
            return System.Text.Encoding.Default.GetBytes(newNum);
        }


        /// <summary>
        /// 数据结构体按字节方式写入数组
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] StructureToByteArray(Object obj)
        {
            int len = Marshal.SizeOf(obj);

            byte[] arr = new byte[len];

            IntPtr ptr = Marshal.AllocHGlobal(len);

            Marshal.StructureToPtr(obj, ptr, false);

            Marshal.Copy(ptr, arr, 0, len);

            Marshal.FreeHGlobal(ptr);

            return arr;
        }

        /// <summary>
        /// 字节数组按结构体布局读出；数据不足结构体长度时其余字节为0
        /// </summary>
        public static void ByteArrayToStructure<T>(byte[] bytes, ref object obj)
        {
            int len = Marshal.SizeOf(typeof(T));
            IntPtr ptr = Marshal.AllocHGlobal(len);
            try
            {
                byte[] buffer = new byte[len];
                // At most len bytes are copied into a zeroed buffer. Short input leaves the
                // trailing fields zero, longer input is cut, and null bytes throws.
                Array.Copy(bytes, buffer, Math.Min(len, bytes.Length));
                Marshal.Copy(buffer, 0, ptr, len);
                obj = Marshal.PtrToStructure(ptr, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }
    }
}
