/*
 * Converts between DateTime and second counts: Unix seconds to UTC or local time, and the current
 * time to Unix seconds or to seconds since 1900.
 */
using System;

namespace Dornerix.MiraLin.Communication
{
    /// <summary>
    /// 时间戳帮助类
    /// </summary>
    public class TimeHelper
    {
        //起始时间1900年1月1日00:00时(UTC)
        private static readonly DateTime baseTime = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 根据相差秒数获取时间
        /// </summary>
        /// <param name="longtime">相差秒数</param>
        public static DateTime GetTime(long longtime)
        {

            // The input counts seconds from 1970-01-01 UTC; DateTimeOffset.DateTime gives that UTC
            // clock time with Kind Unspecified.
            DateTime localTime = DateTimeOffset.FromUnixTimeSeconds(longtime).DateTime;
            return localTime;
        }
        /// <summary>
        /// 获取本地时间
        /// </summary>
        /// <param name="longtime">相差秒数</param>
        public static DateTime GetTimeLocal(long longtime)
        {

            // Gives the same instant shifted to the machine's time zone, with Kind Local.
            DateTime localTime = DateTimeOffset.FromUnixTimeSeconds(longtime).LocalDateTime;
            return localTime;
        }


        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        public static long GetTimeStamp()
        {
            return DateTimeOffset.Now.ToUnixTimeSeconds();
        }
        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        public static long GetTimeStamp1()
        {
            // 2208988800 is the number of seconds from 1900-01-01 to 1970-01-01 (25567 days ×
            // 86400), so Unix time 0 becomes 2208988800.
            long cx = DateTimeOffset.Now.ToUnixTimeSeconds() + 2208988800;
            Console.WriteLine(cx);
            return cx;
        }
    }
}
