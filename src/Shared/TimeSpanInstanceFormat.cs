/*
 * Formats a TimeSpan as unit-suffixed text, picking the largest unit from the total seconds,
 * minutes or hours, then printing component values.
 */
using System;

namespace Shared
{
    public class TimeSpanInstanceFormat
    {
        /// <summary>
        /// The long form shows every unit from the largest down: 3725 s gives "1h 2m 5s" and 25 h
        /// gives "1d 1h 0m 0s".
        /// </summary>
        public string ToLongString(TimeSpan time)
        {
            if (time.TotalSeconds < 60)
            {
                return time.Seconds.ToString() + "s";
            }
            if (time.TotalMinutes < 60)
            {
                return time.Minutes.ToString() + "m " +
                    time.Seconds.ToString() + "s";
            }
            if (time.TotalHours < 24)
            {
                return time.Hours.ToString() + "h " +
                    time.Minutes.ToString() + "m " +
                    time.Seconds.ToString() + "s";
            }
            return time.Days.ToString() + "d " +
                time.Hours.ToString() + "h " +
                time.Minutes.ToString() + "m " +
                time.Seconds.ToString() + "s";
        }
        /// <summary>
        /// The short form keeps only the top one or two units and truncates the rest: 90 s gives
        /// "1m" and 3725 s gives "1h 2m".
        /// </summary>
        public string ToShortString(TimeSpan time)
        {
            if (time.TotalSeconds < 60)
            {
                return time.Seconds.ToString() + "s";
            }
            if (time.TotalMinutes < 60)
            {
                return time.Minutes.ToString() + "m";
            }
            if (time.TotalHours < 24)
            {
                return time.Hours.ToString() + "h " +
                    time.Minutes.ToString() + "m";
            }
            return time.Days.ToString() + "d " +
                time.Hours.ToString() + "h";
        }
    }
}
