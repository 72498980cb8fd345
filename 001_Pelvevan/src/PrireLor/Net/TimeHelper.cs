/*
 * Wall-clock time since 1970-01-01 UTC in a chosen unit: Now(TimeSpan.TicksPerSecond) gives
 * seconds, Now(TimeSpan.TicksPerMillisecond) milliseconds.
 */
using System;

namespace PrireLor.Net
{
    public static class TimeHelper
    {
        private static readonly long epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;

        /// <summary>
        /// unitTicks is the length of the unit in 100-ns ticks.
        /// </summary>
        public static long Now(long unitTicks)
        {
            return (DateTime.UtcNow.Ticks - epoch) / unitTicks;
        }
    }
}
