/*
 * Logging contract: a WriteLog method and a WriteLogHandler event taking a string.
 */
using System;

namespace UpdataDevice.Util
{
    interface IWriteLog
    {
        void WriteLog(string str);
        event Action<string> WriteLogHandler;
    }

}
