/*
 * Converts between ASCII text and a hex string of two uppercase digits per byte, in both
 * directions.
 */
using System;
using System.Globalization;
using System.Text;

namespace QuabeRex.Models
{
    /// <summary>
    /// 文本与其十六进制形式之间的转换：每个 ASCII 字节写作两位大写十六进制（"A1" 即 "4131"）
    /// </summary>
    static class HexText
    {
        public static string ToHex(string text)
        {
            StringBuilder hex = new StringBuilder();
            // Null is treated as empty; non-ASCII characters encode as '?' and so appear as "3F".
            foreach (byte b in Encoding.ASCII.GetBytes(text ?? ""))
            {
                hex.Append(b.ToString("X2"));
            }
            return hex.ToString();
        }

        /// <summary>
        /// 奇数长度时前补 0；含非十六进制字符时抛出 FormatException
        /// </summary>
        public static string FromHex(string hex)
        {
            hex = hex ?? "";
            // Example: "41A" becomes "041A", which decodes to the bytes 0x04 and 0x1A.
            if (hex.Length % 2 == 1) hex = "0" + hex;
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            // Bytes above 0x7F decode to '?'.
            return Encoding.ASCII.GetString(bytes);
        }
    }
}
