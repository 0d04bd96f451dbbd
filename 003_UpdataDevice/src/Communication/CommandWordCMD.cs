/*
 * Pairs one EnumCommandWord value with a text description and two flags. The shorter constructors
 * fall back to an empty description where none is given, and always set both flags to false.
 */
namespace UpdataDevice.Communication
{
    /// <summary>
    /// 命令字
    /// </summary>
    public class CommandWordCMD
    {
        /// <summary>
        /// 命令类型
        /// </summary>
        public EnumCommandWord commandWord;

        /// <summary>
        /// 命令描述
        /// </summary>
        string description;

        /// <summary>
        /// 是否附带索引值和参数
        /// </summary>
        bool isWithParams;

        /// <summary>
        /// 是否异步发送
        /// </summary>
        bool isAsyn;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="commandWord">命令类型</param>
        /// <param name="description">命令描述</param>
        /// <param name="isWithParams">是否附带其他数据</param>
        /// <param name="isAsyn">附带异步发送</param>
        public CommandWordCMD(EnumCommandWord commandWord, string description,bool isWithParams,bool isAsyn)
        {
            this.commandWord = commandWord;
            this.description = description;
            this.isWithParams = isWithParams;
            this.isAsyn = isAsyn;
        }

        public CommandWordCMD(EnumCommandWord commandWord):this(commandWord,"",false,false)
        {
            
        }
        public CommandWordCMD(EnumCommandWord commandWord,string description) : this(commandWord, description, false, false)
        {

        }
        /// <summary>
        /// Returns the enum name, a comma, then the description. An instance built with the
        /// one-argument constructor therefore ends in a bare comma.
        /// </summary>
        public override string ToString()
        {
            return commandWord.ToString() + "," + description;
        }
    }
}
