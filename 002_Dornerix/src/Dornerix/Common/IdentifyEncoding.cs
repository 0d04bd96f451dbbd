/*
 * Chooses an encoding name for received bytes. A configured name wins. Otherwise, bytes with no
 * negative sbyte count as ASCII, valid UTF-8 sequences count as UTF-8, and anything else falls
 * back to GB2312. The static constructor registers the code-page provider so that code-page
 * encodings such as GB2312 are available.
 */
using System;
using System.Text;

namespace Dornerix.Common
{
    /// <summary>
    /// 字节数组转换
    /// </summary>
    public static class IdentifyEncoding
    {
        public static sbyte[] ToSByteArray(this byte[] data)
        {
            sbyte[] result = new sbyte[data.Length];
            // BlockCopy copies the raw bits, so 0xFF becomes -1.
            Buffer.BlockCopy(data, 0, result, 0, data.Length);
            return result;
        }
    }

    /// <summary>
    /// 识别文本编码：EncodingName 为配置的编码名，"Auto" 或空时按字节内容识别
    /// </summary>
    public class IdentifyEncodingName
    {
        static IdentifyEncodingName()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public string EncodingName { get; set; } = "Auto";

        /// <summary>
        /// 返回 Encoding.GetEncoding 可用的编码名
        /// </summary>
        public string GetEncodingName(sbyte[] data)
        {
            if (!string.IsNullOrEmpty(EncodingName) && EncodingName != "Auto")
                return EncodingName;
            bool ascii = true;
            foreach (sbyte b in data)
            {
                // A negative sbyte is a byte of 0x80 or more, outside ASCII.
                if (b < 0)
                {
                    ascii = false;
                    break;
                }
            }
            if (ascii)
                return "ASCII";
            return IsUtf8(data) ? "UTF-8" : "GB2312";
        }

        private static bool IsUtf8(sbyte[] data)
        {
            int i = 0;
            while (i < data.Length)
            {
                byte b = (byte)data[i];
                // The lead byte's high bits give the count of continuation bytes: 0xxxxxxx takes
                // 0, 110xxxxx 1, 1110xxxx 2 and 11110xxx 3. Anything else, such as a stray
                // 10xxxxxx, fails.
                int follow = b < 0x80 ? 0 : (b & 0xE0) == 0xC0 ? 1 : (b & 0xF0) == 0xE0 ? 2 : (b & 0xF8) == 0xF0 ? 3 : -1;
                // A sequence cut off at the end fails. For example, E4 B8 AD passes: E4 needs 2
                // followers, both match 10xxxxxx, and i moves by 3.
                if (follow < 0 || i + follow >= data.Length)
                    return false;
                for (int k = 1; k <= follow; k++)
                {
                    if (((byte)data[i + k] & 0xC0) != 0x80)
                        return false;
                }
                i += follow + 1;
            }
            return true;
        }
    }
}
