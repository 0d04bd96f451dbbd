/*
 * Turns selector text into raw bytes in one left-to-right scan. Each recognised bracketed token
 * becomes a single byte, and every other character is encoded as ASCII.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using QuabeRex.Resource;

namespace Dornerix.Common
{
    /// <summary>
    /// 字符选择器文本与字节之间的转换：不可见字符写作 [名称]（如 [CR]），DEL 也可写作 [0x7F]
    /// </summary>
    public static class SpecialCharListHepler
    {
        /// <summary>
        /// 文本转字节：[名称] 转为 StaticResource.InvisibleCharacters 中的控制字节，[0xNN] 转为该字节，
        /// 其余字符各转为其 ASCII 字节
        /// </summary>
        public static byte[] stringToBytes(string text)
        {
            List<byte> bytes = new List<byte>();
            if (string.IsNullOrEmpty(text)) return bytes.ToArray();
            int i = 0;
            while (i < text.Length)
            {
                if (text[i] == '[')
                {
                    // IndexOf returns -1 when no closing bracket follows; that fails this test and
                    // leaves the '[' as a literal character.
                    int end = text.IndexOf(']', i + 1);
                    if (end > i)
                    {
                        string name = text.Substring(i + 1, end - i - 1);
                        byte value;
                        // Names in InvisibleCharacters are tried before the hex form. The "0x"
                        // prefix must be lowercase: "[0x7F]" yields 0x7F, while "[0x1FF]"
                        // overflows a byte and stays literal.
                        if (StaticResource.InvisibleCharacters.TryGetValue(name, out value)
                            || (name.StartsWith("0x") && byte.TryParse(name.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)))
                        {
                            bytes.Add(value);
                            i = end + 1;
                            continue;
                        }
                    }
                }
                // An unrecognised token such as "[abc]" falls through to here one character at a
                // time; non-ASCII characters encode as '?'.
                bytes.AddRange(Encoding.ASCII.GetBytes(text[i].ToString()));
                i++;
            }
            return bytes.ToArray();
        }
    }
}
