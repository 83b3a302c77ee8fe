/*
 * Formats the current local time, including microseconds and UTC offset, with hyphens replacing
 * colons.
 */
using System;

namespace Assets.Scripts.Engine
{
    public static class DateUtils
    {
        public static string GetDateTimeString() 
        {
            return DateTimeOffset.Now
                .ToString("yyyy-MM-dd HH-mm-ss-ffffff z");
        }
    }
}
