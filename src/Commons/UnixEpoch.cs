using System;

namespace Commons
{
    /// <summary>
    /// Unix time (1970-01-01 UTC) to DateTime. The conversions are extensions on long, so both
    /// <c>UnixEpoch.ToDateTimeFromMilliseconds(ms)</c> and <c>ms.ToDateTimeFromMilliseconds()</c> work.
    /// </summary>
    public static class UnixEpoch
    {
        public static readonly DateTime Zero = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime ToDateTimeFromMilliseconds(this long milliseconds)
        {
            return Zero.AddMilliseconds(milliseconds);
        }

        public static DateTime ToDateTimeFromSeconds(this long seconds)
        {
            return Zero.AddSeconds(seconds);
        }
    }
}
