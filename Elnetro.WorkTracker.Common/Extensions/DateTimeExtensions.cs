using System;

namespace Elnetro.WorkTracker.Common.Extensions
{
    /// <summary>
    /// Each method drops the time of day and keeps the date's Kind.
    /// </summary>
    public static class DateTimeExtensions
    {
        public static DateTime AbsoluteStart(this DateTime date)
        {
            return date.Date;
        }

        public static DateTime TruncateToMonthStart(this DateTime date)
        {
            return date.Date.AddDays(1 - date.Day);
        }

        public static DateTime TruncateToYearStart(this DateTime date)
        {
            return date.Date.AddDays(1 - date.DayOfYear);
        }

        /// <summary>
        /// Weeks start on Monday.
        /// </summary>
        public static DateTime TruncateToWeekStart(this DateTime date)
        {
            return date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
        }
    }
}
