/*
 * Splits a device reply body at the separator byte. It records the positions of up to five
 * separators counted from the front and up to four counted from the back, then cuts fields between
 * them when an accessor is read. Each accessor checks that its two bounding separators were found
 * and are in order, and returns null instead of throwing if not. Text fields are decoded as ASCII.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UpdataDevice.Communication
{
    /// <summary>
    /// 设备应答命令字解析
    /// </summary>
    class ReplyCommandBody
    {
        const byte separateChar = 0x7c;
        List<byte> body;
        int index0 = -1;
        int index1 = -1;
        int index2 = -1;
        int index3 = -1;
        int index4 = -1;
        int indexlast0 = -1;
        int indexlast1 = -1;
        int indexlast2 = -1;
        int indexlast3 = -1;
        public ReplyCommandBody(List<byte> body)
        {
            try
            {
                this.body = body;
                // Each later forward index is searched only after the previous one was found.
                // Every separator after the first missing one is left at -1.
                index0 = body.FindIndex(0, x => x == separateChar);
                index1 = body.FindIndex(index0 + 1, x => x == separateChar);
                index2 = index1 < 0 ? -1 : body.FindIndex(index1 + 1, x => x == separateChar);
                index3 = index2 < 0 ? -1 : body.FindIndex(index2 + 1, x => x == separateChar);
                index4 = index3 < 0 ? -1 : body.FindIndex(index3 + 1, x => x == separateChar);

                // Searches backwards from the end of the body. A start position out of range, for
                // example on an empty body, throws and is swallowed by the catch, leaving the
                // remaining indexes at -1.
                indexlast0 = body.FindLastIndex(body.Count - 1, x => x == separateChar);
                indexlast1 = body.FindLastIndex(indexlast0 - 1, x => x == separateChar);
                if (indexlast1 > 1)
                    indexlast2 = body.FindLastIndex(indexlast1 - 1, x => x == separateChar);
                if (indexlast2 > 1)
                    indexlast3 = body.FindLastIndex(indexlast2 - 1, x => x == separateChar);

            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// 获取解析字符串
        /// </summary>
        internal string First0String
        {
            get
            {
                // Example: for the body a|b|c|d|e|f, separators sit at 1, 3, 5, 7 and 9.
                // First0String is b, First1String is c, First2String is d and First3String is e.
                // Text before the first separator is never returned.
                if (index1 > index0 && index0 > -1)
                    return Encoding.ASCII.GetString(body.Skip(index0 + 1).Take(index1 - index0 - 1).ToArray());
                else
                    return null;
            }
        }
        public string First1String
        {
            get
            {
                if (index2 > index1 && index1 > -1)
                    return Encoding.ASCII.GetString(body.Skip(index1 + 1).Take(index2 - index1 - 1).ToArray());
                else
                    return null;
            }
        }
        public string First2String
        {
            get
            {
                if (index3 > index2 && index2 > -1)
                    return Encoding.ASCII.GetString(body.Skip(index2 + 1).Take(index3 - index2 - 1).ToArray());
                else
                    return null;
            }
        }

        public string First3String
        {
            get
            {
                if (index4 > index3 && index3 > -1)
                    return Encoding.ASCII.GetString(body.Skip(index3 + 1).Take(index4 - index3 - 1).ToArray());
                else
                    return null;
            }
        }

        /// <summary>
        /// 命令存储
        /// </summary>
        public byte[] CMD
        {
            get
            {
                // Covers the same span as First1String but returns raw bytes instead of ASCII
                // text.
                if (index2 > index1 && index1 > -1)
                    return body.Skip(index1 + 1).Take(index2 - index1 - 1).ToArray();
                else
                    return null;
            }
        }
        /// <summary>
        ///字符串反馈的数据
        /// </summary>
        public byte[] Data
        {
            get
            {
                // Runs from just after the fourth separator up to the last separator, so it can
                // contain further separators. For a|b|c|d|e|f it is e; for a|b|c|d|e|x|f it is
                // e|x.
                if (indexlast0 > index3 && index3 > -1)
                    return body.Skip(index3 + 1).Take(indexlast0 - index3 - 1).ToArray();
                else
                    return null;
            }
        }
        public string DataString
        {
            get
            {
                // Decodes the whole body, separators included, without splitting it into fields.
                return Encoding.ASCII.GetString(body.ToArray());
            }
        }
    }
}
