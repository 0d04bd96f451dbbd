/*
 * Holds one frame as separate head, body and tail byte lists, with DataLen recording the body
 * length as the builder sets it. Full copies the three into a new list in head, body, tail order.
 * Reset empties the lists and clears the flags so the object can be reused. Clone copies the
 * lists, so a copy stays unchanged when the original is refilled.
 */
using System.Collections.Generic;

namespace Dornerix.MiraLin.Communication
{
    public class ComStruct : System.ICloneable
    {
        /// <summary>
        /// Only callers set these flags; Reset clears all three of them.
        /// </summary>
        public bool isHeadFull = false;
        public bool isBodyFull = false;
        public bool isTailFull = false;
        public ComStruct()
        {
            head = new List<byte>();
            body = new List<byte>();
            tail = new List<byte>();
        }

        public List<byte> head { get; set; }
        public List<byte> body { get; set; }
        public List<byte> tail { get; set; }
        public int DataLen { get; set; }

        public void Reset()
        {
            head.Clear();
            body.Clear();
            tail.Clear();
            isHeadFull = false;
            isBodyFull = false;
            isTailFull = false;
            this.DataLen = 0;
        }
        public List<byte> Full
        {
            get
            {
                List<byte> all = new List<byte>();
                all.AddRange(head);
                all.AddRange(body);
                all.AddRange(tail);
                return all;
            }
        }

        /// <summary>
        /// Gives the copy its own head, body and tail lists, so changing the original later
        /// does not change the copy.
        /// </summary>
        public object Clone()
        {
            var o = (ComStruct)this.MemberwiseClone();
            o.head = new List<byte>();
            o.head.AddRange(this.head);
            o.body = new List<byte>();
            o.body.AddRange(this.body);
            o.tail = new List<byte>();
            o.tail.AddRange(this.tail);
            o.DataLen = this.DataLen;
            return o;
        }
    }
}
