/*
 * Assembles a device command frame of pipe-separated fields from a type, an optional index and
 * value, or a type plus raw data bytes, and renders it as text or bytes. The constructor chosen
 * decides which fields are null, and the byte property uses that to decide how many fields to
 * emit.
 */
using System.Text;

namespace UpdataDevice.Communication
{
    internal class CommandBody
    {
        //通信帧中的分割符
        public const string separateString = "|";
        //命令类型默认为SL
        public string commandType = "SL";

        //命令下标默认为“00“
        public string commandIndex = "00";
        //命令值默认为“0”
        public string commandValue = "0";

        //当命令为数据包时，data不为空

        //携带数据
        public byte[] data;

        //构造函数，由于实际使用中不一定所有的命令都使用相同的byte数量表示，故由系统自动处理。
        /// <param name="commandType">命令类型</param>
        /// <param name="commandIndex">命令索引</param>
        /// <param name="commandValue">命令数值</param>
        public CommandBody(string commandType, string commandIndex, string commandValue)
        {
            this.commandType = commandType;
            this.commandIndex = commandIndex;
            this.commandValue = commandValue;
        }
        /// <param name="commandType">命令类型</param>
        /// <param name="commandIndex">命令索引</param>
        public CommandBody(string commandType, string commandIndex)
        {
            this.commandType = commandType;
            this.commandIndex = commandIndex;
            // A null value makes CommandHex end the frame after the index.
            this.commandValue = null;
        }
        /// <param name="commandType">命令类型</param>
        public CommandBody(string commandType)
        {
            this.commandType = commandType;
            // A null index makes CommandHex emit only the type field.
            this.commandIndex = null;
            this.commandValue = null;
        }
        /// <summary>
        /// 用于组装带着数据的命令，如去下载数据时使用。调用此构造方法的命令均不包含命令索引及命令值
        /// </summary>
        /// <param name="commandType">命令类型</param>
        /// <param name="data">命令附带数据</param>
        public CommandBody(string commandType, byte[] data)
        {
            this.commandType = commandType;
            this.commandIndex = null;
            this.commandValue = null;
            this.data = data;
        }
        //得到ASCII码
        public string CommandString
        {
            get
            {
                // All separators are always emitted, and a null field concatenates as empty, so
                // type "SL" with null index and value gives "|SL|||".
                string temp = separateString + commandType + separateString + commandIndex + separateString + commandValue + separateString;
                return temp;
            }
        }
        //得到byte类型的数据
        public byte[] CommandHex
        {
            get
            {
                // Fields are dropped from the end: ("SL") gives "|SL|", ("SL","01") gives
                // "|SL|01|", and ("SL","01","5") gives "|SL|01|5|". An empty index drops the value
                // too.
                string commandStr = string.IsNullOrEmpty(commandIndex) ? (separateString + commandType + separateString) :(
                    string.IsNullOrEmpty(commandValue) ? (separateString + commandType + separateString + commandIndex + separateString)
                    : (separateString + commandType + separateString + commandIndex + separateString + commandValue + separateString));
                // Encoding.Default follows the platform, but fields made of ASCII characters
                // encode to the same bytes either way.
                return Encoding.Default.GetBytes(commandStr);
            }
        }
        //得到带有数据的byte类型数据
        public byte[] CommandWithDataHex
        {
            get
            {
                System.Collections.Generic.List<byte> sum = new System.Collections.Generic.List<byte>();
                sum.AddRange(Encoding.Default.GetBytes(separateString + commandType + separateString));
                // Requires data to be set, which only the byte[] constructor does; AddRange throws
                // on null.
                sum.AddRange(data);
                sum.AddRange(Encoding.Default.GetBytes(separateString));
                // Type "DL" with data {0x01,0x02} gives '|','D','L','|',0x01,0x02,'|'.
                return sum.ToArray();
            }
        }
    }
}
