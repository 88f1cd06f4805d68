using System;

namespace Sydefen.Utils
{
    /// <summary>
    /// Calendar bounds of a date. Each gives the date (time of day 0:00) of the last day of the
    /// period the given moment lies in; weeks run from Monday to Sunday.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The two periods have a time in common (touching ends do not count).
        /// </summary>
        public static bool OverlappingPeriods(DateTime start1, DateTime end1, DateTime start2, DateTime end2)
        {
            return start1 < end2 && start2 < end1;
        }

        /// <summary>
        /// The Sunday that ends the week of the date.
        /// </summary>
        public static DateTime EndOfWeek(this DateTime date)
        {
            int daysToSunday = (7 - (int)date.DayOfWeek) % 7;
            return date.Date.AddDays(daysToSunday);
        }

        /// <summary>
        /// The last day of the month of the date.
        /// </summary>
        public static DateTime EndOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
        }

        /// <summary>
        /// December 31 of the year of the date.
        /// </summary>
        public static DateTime EndOfYear(this DateTime date)
        {
            return new DateTime(date.Year, 12, 31);
        }

        /// <summary>
        /// Midnight at the start of the day.
        /// </summary>
        public static DateTime StartOfDay(this DateTime date)
        {
            return date.Date;
        }

        /// <summary>
        /// Midnight at the start of the week that begins on the given day (for example Monday).
        /// </summary>
        public static DateTime StartOfWeek(this DateTime date, DayOfWeek firstDayOfWeek)
        {
            int daysSinceStart = (7 + (int)date.DayOfWeek - (int)firstDayOfWeek) % 7;
            return date.Date.AddDays(-daysSinceStart);
        }

        public static DateTime StartOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        public static DateTime StartOfYear(this DateTime date)
        {
            return new DateTime(date.Year, 1, 1);
        }

        /// <summary>
        /// Whether the other moment falls on a later calendar day than the date.
        /// </summary>
        public static bool IsNextDayOrMore(this DateTime date, DateTime other)
        {
            return other.Date > date.Date;
        }
    }
}
