/*
 * Splits a reply body into fields at separator bytes. The constructor records where the first five
 * separators from the front and the last four from the back lie. Each getter returns the bytes
 * between two recorded positions, as ASCII text or raw bytes, or null when a position is missing
 * or out of order. Getters read the live list with the stored positions, so changing the list
 * afterwards shifts every field.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dornerix.MiraLin.Communication
{
    class ReplyCommandBody
    {
        private const byte separateChar = 0x7C;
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
                index0 = body.FindIndex(0, x => x == separateChar);
                // When an earlier search fails, the index is -1 and every later index stays -1,
                // so the ordering checks in the getters reject those fields.
                index1 = index0 < 0 ? -1 : body.FindIndex(index0 + 1, x => x == separateChar);
                index2 = index1 < 0 ? -1 : body.FindIndex(index1 + 1, x => x == separateChar);
                index3 = index2 < 0 ? -1 : body.FindIndex(index2 + 1, x => x == separateChar);
                index4 = index3 < 0 ? -1 : body.FindIndex(index3 + 1, x => x == separateChar);
                // Backward search: indexlast0 is the last separator and indexlast1 the one before
                // it. If indexlast0 is -1 or 0, the next search gets a negative start and throws.
                // The empty catch swallows this and leaves the later fields at -1.
                indexlast0 = body.FindLastIndex(body.Count - 1, x => x == separateChar);
                indexlast1 = body.FindLastIndex(indexlast0 - 1, x => x == separateChar);
                // The third and fourth separators from the end are searched for only when the
                // previous one lies beyond position 1; otherwise they stay -1.
                if (indexlast1 > 1)
                    indexlast2 = body.FindLastIndex(indexlast1 - 1, x => x == separateChar);
                if (indexlast2 > 1)
                    indexlast3 = body.FindLastIndex(indexlast2 - 1, x => x == separateChar);
            }
            catch (System.Exception)
            {

            }

        }
        /// <summary>
        /// Text between the last two separators. Example: indexlast1 = 8 and indexlast0 = 12 decode
        /// bytes 9 to 11.
        /// </summary>
        internal string Last0String
        {
            get
            {
                if (indexlast0 > indexlast1 && indexlast1 > -1)
                    return System.Text.Encoding.ASCII.GetString(body.Skip(indexlast1 + 1).Take(indexlast0 - indexlast1 - 1).ToArray());
                else
                    return null;
            }
        }
        /// <summary>
        /// Text between the first and second separators; each of First1String to First3String moves
        /// one field further along.
        /// </summary>
        internal string First0String
        {
            get
            {
                if (index1 > index0 && index0 > -1)
                    return System.Text.Encoding.ASCII.GetString(body.Skip(index0 + 1).Take(index1 - index0 - 1).ToArray());
                else
                    return null;
            }
        }
        public string First1String
        {
            get
            {
                if (index2 > index1 && index1 > -1)
                    return System.Text.Encoding.ASCII.GetString(body.Skip(index1 + 1).Take(index2 - index1 - 1).ToArray());
                else
                    return null;
            }
        }
        public string First2String
        {
            get
            {
                if (index3 > index2 && index2 > -1)
                    return System.Text.Encoding.ASCII.GetString(body.Skip(index2 + 1).Take(index3 - index2 - 1).ToArray());
                else
                    return null;
            }
        }
        public string First3String
        {
            get
            {
                if (index4 > index3 && index3 > -1)
                    return System.Text.Encoding.ASCII.GetString(body.Skip(index3 + 1).Take(index4 - index3 - 1).ToArray());
                else
                    return null;
            }
        }
        /// <summary>
        /// The same bytes as First1String, not decoded.
        /// </summary>
        public byte[] CMD
        {
            get
            {
                if (index2 > index1 && index1 > -1)
                    return body.Skip(index1 + 1).Take(index2 - index1 - 1).ToArray();
                else
                    return null;
            }
        }
        /// <summary>
        /// Runs from the fourth separator to the last one, so any separators inside the payload
        /// stay in it. Example: index3 = 10 and indexlast0 = 20 give the 9 bytes at positions 11 to
        /// 19. When the last separator is the fourth itself, the result is null.
        /// </summary>
        public byte[] Data
        {
            get
            {
                if (indexlast0 > index3 && index3 > -1)
                    return body.Skip(index3 + 1).Take(indexlast0 - index3 - 1).ToArray();
                else
                    return null;
            }
        }

        /// <summary>
        /// Decodes the whole body, separators included, whether or not any separators were found.
        /// </summary>
        public string DataString
        {
            get
            {
                return System.Text.Encoding.ASCII.GetString(body.ToArray());
            }
        }

    }
}
