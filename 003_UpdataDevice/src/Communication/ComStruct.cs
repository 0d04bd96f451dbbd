/*
 * Holds one frame as three separate byte lists (head, body and tail) plus a body length and three
 * completion flags. A frame can be built or filled one part at a time and then read back as a
 * single list through Full. Reset empties the lists and clears the flags so the object can be
 * reused. Clone returns an independent copy.
 */
using System;
using System.Collections.Generic;

namespace UpdataDevice.Communication
{
    /// <summary>
    /// 通讯数据结构定义
    /// </summary>
    public class ComStruct : ICloneable
    {
        /// <summary>
        /// Within this class, only Reset changes these flags. Clone copies them unchanged, because
        /// MemberwiseClone copies value fields.
        /// </summary>
        public bool isHeadFull;
        public bool isBodyFull;
        public bool isTailFull;
        public ComStruct()
        {
            head = new List<byte>();
            body = new List<byte>();
            tail = new List<byte>();
        }
        //直属指令头
        public List<byte> head { get; set; }

        //解码核心数据
        public List<byte> body { get; set; }
        
        //指令尾
        public List<byte> tail { get; set; }

        /// <summary>
        /// 数据域长度
        /// </summary>
        public int DataLen { get; set; }

        /// <summary>
        /// 重置当前对象
        /// </summary>
        public void Reset()
        {
            head.Clear();
            body.Clear();
            tail.Clear();
            isHeadFull = false;
            isBodyFull = false;
            isTailFull = false;
            DataLen = 0;
        }
        /// <summary>
        /// Builds a new list on every read, so changing the returned list does not affect head,
        /// body or tail.
        /// </summary>
        public List<byte> Full
        {
            get
            {
                List<byte> totalbytes = new List<byte>();
                totalbytes.AddRange(head);
                totalbytes.AddRange(body);
                totalbytes.AddRange(tail);
                return totalbytes;
            }
        }

        public object Clone()
        {
            // Head, body and tail are copied into new lists, so editing the clone does not reach
            // this object.
            ComStruct P = (ComStruct)this.MemberwiseClone();
            P.head = new List<byte>();
            P.head.AddRange(this.head);
            P.body = new List<byte>();
            P.body.AddRange(this.body);
            P.tail = new List<byte>();
            P.tail.AddRange(this.tail);
            P.DataLen = this.DataLen;
            return P;
        }
    }
}
