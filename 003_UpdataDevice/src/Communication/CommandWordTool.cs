/*
 * Builds a complete outgoing frame for one command. CommandBody turns the command type, and any
 * index, value or raw data, into body bytes. Each constructor then wraps those bytes in a
 * ComStruct as: start byte, separator, body-length field, body, checksum field, separator, end
 * byte. The finished bytes are read through Sendbytes or by implicit conversion to byte[], so an
 * instance can be passed straight to SendData.
 */
using System.Collections.Generic;
using System.Linq;
using UpdataDevice.Util;

namespace UpdataDevice.Communication
{
    /// <summary>
    /// 命令字封装类
    /// </summary>
    class CommandWordTool
    {
        const byte startChar = 0x02;
        const byte endChar = 0x03;
        const byte separateChar = 0x7c;

        /// <summary>
        /// Width given to DataHelper.IntToBytes for the body-length field that goes into the head.
        /// </summary>
        const int tailLength = 8;


        const ushort bodylengthCapacity = 8;
        /// <summary>
        /// Width given to DataHelper.IntToBytes for the checksum field in the tail.
        /// </summary>
        const ushort checksumCapacity = 6;

        CommandBody commandBody;
        ComStruct comStruct;
        public CommandWordTool(string commandType, string commandIndex, string commandValue)
        {
            commandBody = new CommandBody(commandType, commandIndex, commandValue);
            comStruct = new ComStruct();
            comStruct.body = commandBody.CommandHex.ToList();
            comStruct.DataLen = comStruct.body.Count;
            comStruct.head.Add(startChar);
            comStruct.head.Add(separateChar);
            // DataLen counts only the body bytes produced by CommandBody. The start byte,
            // separators, checksum and end byte are not included.
            comStruct.head.AddRange(DataHelper.IntToBytes(comStruct.DataLen, tailLength).ToList());

            // The checksum is computed over the body only, the same span as the length field.
            int checkBCC = DataHelper.GetCheckSum16(comStruct.body.ToArray());
            comStruct.tail.AddRange(DataHelper.IntToBytes(checkBCC, checksumCapacity));
            comStruct.tail.Add(separateChar);
            comStruct.tail.Add(endChar);
        }
        public CommandWordTool(string commandType, string commandIndex)
        {
            commandBody = new CommandBody(commandType, commandIndex);
            comStruct = new ComStruct();
            comStruct.body = commandBody.CommandHex.ToList();
            comStruct.DataLen = comStruct.body.Count;
            comStruct.head.Add(startChar);
            comStruct.head.Add(separateChar);
            comStruct.head.AddRange(DataHelper.IntToBytes(comStruct.DataLen, tailLength).ToList());

            int checkBCC = DataHelper.GetCheckSum16(comStruct.body.ToArray());
            comStruct.tail.AddRange(DataHelper.IntToBytes(checkBCC, checksumCapacity));
            comStruct.tail.Add(separateChar);
            comStruct.tail.Add(endChar);
        }
        /// <summary>
        /// Commands that have only a type, such as the EXHTBTX heartbeat sent by Socket_Client, go
        /// through the three-argument constructor with a null index and value.
        /// </summary>
        public CommandWordTool(string commandType) : this(commandType, null, null) { }
        /// <summary>
        /// Takes the body from CommandWithDataHex instead of CommandHex. The length and checksum
        /// are then computed over that body, as in the other constructors.
        /// </summary>
        public CommandWordTool(string commandType, byte[] data)
        {
            commandBody = new CommandBody(commandType, data);
            comStruct = new ComStruct();
            comStruct.body = commandBody.CommandWithDataHex.ToList();
            comStruct.DataLen = comStruct.body.Count;
            comStruct.head.Add(startChar);
            comStruct.head.Add(separateChar);
            comStruct.head.AddRange(DataHelper.IntToBytes(comStruct.DataLen, tailLength).ToList());

            int checkBCC = DataHelper.GetCheckSum16(comStruct.body.ToArray());
            comStruct.tail.AddRange(DataHelper.IntToBytes(checkBCC, checksumCapacity));
            comStruct.tail.Add(separateChar);
            comStruct.tail.Add(endChar);
        }
        public byte[] Sendbytes
        {
            get
            {
                return comStruct.Full.ToArray();
            }
        }

        public static implicit operator byte[](CommandWordTool c)
        {
            return c.Sendbytes;
        }
    }
}
