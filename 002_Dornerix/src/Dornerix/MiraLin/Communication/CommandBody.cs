/*
 * Turns a command type, an optional index and an optional value into a pipe-delimited frame, or
 * wraps a raw byte payload between the type and a closing separator. The constructor chosen
 * decides which fields are null. CommandString always writes all three slots. CommandHex leaves
 * out the index and value slots when they are null or empty. CommandWithDataHex uses only the type
 * and data. Byte output goes through Encoding.Default, so non-ASCII text encodes according to the
 * platform default.
 */
using System.Collections.Generic;
using System.Text;

namespace Dornerix.MiraLin.Communication
{
    /// <summary>
    /// 命令消息体类
    /// </summary>
    internal class CommandBody
    {
        // 分割符
        public const string separateString = "|";

        /// <summary>
        /// 命令类型
        /// </summary>
        public string commandType = "SL";
        /// <summary>
        /// 命令序号
        /// </summary>
        public string commandIndex = "00";
        /// <summary>
        /// 命令值
        /// </summary>
        public string commandValue = "0";

        /// <summary>
        /// Raw payload set only by the byte[] constructor; with any other constructor it stays
        /// null, and CommandWithDataHex then throws in AddRange.
        /// </summary>
        public byte[] data;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="commandType"></param>
        /// <param name="commandIndex"></param>
        /// <param name="commandValue"></param>
        public CommandBody(string commandType, string commandIndex, string commandValue)
        {
            this.commandType = commandType;
            this.commandIndex = commandIndex;
            this.commandValue = commandValue;
        }

        /// <summary>
        /// 使用字符串，无命令值
        /// </summary>
        /// <param name="commandType"></param>
        /// <param name="commandIndex"></param>
        public CommandBody(string commandType, string commandIndex)
        {
            this.commandType = commandType;
            this.commandIndex = commandIndex;
            // Nulling replaces the field default "0", so CommandHex ends the frame after the index
            // slot.
            this.commandValue = null;
        }

        /// <summary>
        /// 使用字符串，无命令值和命令序号
        /// </summary>
        /// <param name="commandType"></param>
        public CommandBody(string commandType)
        {
            this.commandType = commandType;
            // Nulling both replaces the defaults "00" and "0", so CommandHex emits only the type
            // slot.
            this.commandIndex = null;
            this.commandValue = null;
        }

        /// <summary>
        /// 使用字符串和byte数组
        /// </summary>
        /// <param name="commandType"></param>
        /// <param name="data"></param>
        public CommandBody(string commandType, byte[] data)
        {
            this.commandType = commandType;
            this.commandIndex = null;
            this.commandValue = null;
            this.data = data;
        }

        /// <summary>
        /// 返回命令字符串
        /// </summary>
        public string CommandString
        {
            // Null fields concatenate as empty text, so type "SL" with no index or value gives
            // "|SL|||" rather than a shortened frame.
            get
            {
                // |S|0|10|
                string tmpString = CommandBody.separateString + commandType + CommandBody.separateString + commandIndex + CommandBody.separateString + commandValue + CommandBody.separateString;
                return tmpString;
            }
        }

        /// <summary>
        /// 返回命令串HEX
        /// </summary>
        public byte[] CommandHex
        {
            get
            {
                // |S|0|10|

                string tmpString;
                // The index is checked first, so a missing index drops the value slot even when a
                // value is set; type "S" gives "|S|", and "S", "0", "10" gives "|S|0|10|".
                if (string.IsNullOrEmpty(this.commandIndex))
                {
                    tmpString = CommandBody.separateString + commandType + CommandBody.separateString;
                }
                else if (string.IsNullOrEmpty(this.commandValue))
                {
                    tmpString = CommandBody.separateString + commandType + CommandBody.separateString + commandIndex + CommandBody.separateString;
                }
                else
                {
                    tmpString = CommandBody.separateString + commandType + CommandBody.separateString + commandIndex + CommandBody.separateString + commandValue + CommandBody.separateString;
                }

                return Encoding.Default.GetBytes(tmpString);
            }
        }

        public byte[] CommandWithDataHex
        {
            get
            {
                // |S|0|10|
                
                List<byte> mList = new List<byte>();

                // For type "W" and data {0x01, 0x02}, the result is the bytes of "|W|", then 0x01
                // 0x02, then "|"; payload bytes are copied unescaped and may themselves contain
                // the separator byte.
                mList.AddRange(System.Text.Encoding.Default.GetBytes(CommandBody.separateString + commandType + CommandBody.separateString));

                mList.AddRange(this.data);

                mList.AddRange(System.Text.Encoding.Default.GetBytes(CommandBody.separateString));

                return mList.ToArray();
            }
        }
    }
}
