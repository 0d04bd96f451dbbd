namespace QuabeRex.Models
{
    /// <summary>
    /// 条码结果表的一行
    /// </summary>
    public class CodeResult
    {
        public CodeResult(int index, string data, int time, int frame, int type)
        {
            Index = index;
            Data = data;
            Time = time;
            Frame = frame;
            Type = type;
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// 条码内容
        /// </summary>
        public string Data { get; }

        /// <summary>
        /// 解码时间 ms
        /// </summary>
        public int Time { get; }

        /// <summary>
        /// 帧号
        /// </summary>
        public int Frame { get; }

        /// <summary>
        /// 条码类型
        /// </summary>
        public int Type { get; }
    }
}
