/*
 * Returns the current UTC time as milliseconds since the Unix epoch, rounded by Convert.ToInt64.
 */
using System;

namespace Dornerix.MiraLin.Util
{
    class TimeHelper
    {
        /// <summary>
        /// 获取当前UTC时间毫秒值13位时间戳
        /// </summary>
        /// <returns></returns>
        public static Int64 GetTimeStamp()
        {

            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);

        }
    }
}
