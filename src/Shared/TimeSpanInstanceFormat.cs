using System;

namespace Shared
{
    public class TimeSpanInstanceFormat
    {
        public string ToLongString(TimeSpan time)
        {
            if (time.TotalSeconds < 60)
            {
                return Math.Round((double)time.Seconds).ToString() + "s";
            }
            if (time.TotalMinutes < 60)
            {
                return Math.Round((double)time.Minutes).ToString() + "m " +
                    Math.Round((double)time.Seconds).ToString() + "s";
            }
            if (time.TotalHours < 24)
            {
                return Math.Round((double)time.Hours).ToString() + "h " +
                    Math.Round((double)time.Minutes).ToString() + "m " +
                    Math.Round((double)time.Seconds).ToString() + "s";
            }
            return Math.Round((double)time.Days).ToString() + "d " +
                Math.Round((double)time.Hours).ToString() + "h " +
                Math.Round((double)time.Minutes).ToString() + "m " +
                Math.Round((double)time.Seconds).ToString() + "s";
        }
        public string ToShortString(TimeSpan time)
        {
            if (time.TotalSeconds < 60)
            {
                return Math.Round((double)time.Seconds).ToString() + "s";
            }
            if (time.TotalMinutes < 60)
            {
                return Math.Round((double)time.Minutes).ToString() + "m";
            }
            if (time.TotalHours < 24)
            {
                return Math.Round((double)time.Hours).ToString() + "h " +
                    Math.Round((double)time.Minutes).ToString() + "m";
            }
            return Math.Round((double)time.Days).ToString() + "d " +
                Math.Round((double)time.Hours).ToString() + "h";
        }
    }
}
