/*
 * Converts an absolute DateTime into seconds relative to now, or into a point on Unity's
 * realtimeSinceStartup clock.
 */
using System;

using UnityEngine;

namespace Commons.Unity
{
    public static class DateTimeExtensions
    {
        public static float ToSecondsFromNow(this DateTime dateTime)
        {
            // The subtraction ignores DateTimeKind, so the input is treated as UTC. A time in the
            // past gives a negative value.
            return (float) (dateTime - DateTime.UtcNow).TotalSeconds;
        }

        public static float ToRealtimeSinceStartup(this DateTime dateTime)
        {
            return Time.realtimeSinceStartup + (float)(dateTime - DateTime.UtcNow).TotalSeconds;
        }
    }
}
