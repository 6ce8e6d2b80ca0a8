/*
 * Static entry point that forwards both calls to one shared TimeSpanInstanceFormat, which keeps no
 * state of its own.
 */
using System;

namespace Shared
{
    public class TimeSpanFormat
    {
        static readonly TimeSpanInstanceFormat format = new TimeSpanInstanceFormat();

        public static string ToLongString(TimeSpan time)
        {
            return format.ToLongString(time);
        }
        public static string ToShortString(TimeSpan time)
        {
            return format.ToShortString(time);
        }
    }
}
