using System;

namespace DraviBex.Utils
{
    public static class DateTimeUtils
    {
        /// <summary>
        /// Seconds since 1970-01-01 00:00 (Unix time), the date read as UTC whatever its Kind.
        /// </summary>
        public static long TotalSeconds(this DateTime date)
        {
            return ServerTiming.ToUnixTime(date);
        }
    }
}
