/*
 * The client's clock in Unix seconds (UTC), and the local date of such a time.
 */
using System;

namespace IxneLix.Common.Game
{
    public static class ClientTime
    {
        public static long GetCurTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public static uint GetSecondsSince1970()
        {
            return (uint)GetCurTimeStamp();
        }

        public static DateTime GetDataTime(uint seconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
        }
    }
}
