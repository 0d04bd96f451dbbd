using System;

namespace Dornerix.MiraLin.Util
{
    /// <summary>
    /// 日志记录接口
    /// </summary>
    internal interface IWriteLog
    {
        /// <summary>
        /// 写日志方法
        /// string:日志文本
        /// </summary>
        event Action<string> WriteLogHandler;
        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="str">日志文本</param>
        void WriteLog(string str);
    }
}
