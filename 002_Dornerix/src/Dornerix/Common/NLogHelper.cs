/*
 * Forwards log calls at each level to one NLog logger named "Dornerix", reached through a shared
 * instance, so the NLog configuration decides where messages go.
 */
using System;
using NLog;

namespace Dornerix.Common
{
    /// <summary>
    /// 日志帮助类，写入 NLog 的配置目标
    /// </summary>
    public class NLogHelper
    {
        private readonly Logger logger = LogManager.GetLogger("Dornerix");

        public static NLogHelper Instance
        {
            // Callers share the one instance that SingleTemplate creates on first use.
            get { return SingleTemplate<NLogHelper>.Instance; }
        }

        public void Trace(string msg)
        {
            logger.Trace(msg);
        }

        public void Debug(string msg)
        {
            logger.Debug(msg);
        }

        public void Info(string msg)
        {
            logger.Info(msg);
        }

        public void Error(string msg)
        {
            logger.Error(msg);
        }

        public void Error(Exception ex)
        {
            logger.Error(ex);
        }

        public void Error(Exception ex, string msg)
        {
            logger.Error(ex, msg);
        }
    }
}
