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
        /// The last tick of the day.
        /// </summary>
        public static DateTime EndOfDay(this DateTime date)
        {
            return date.Date.AddDays(1).AddTicks(-1);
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
    
        /// <summary>
        /// The start of the quarter hour the moment lies in (e.g. 10:37:12 gives 10:30:00).
        /// </summary>
        public static DateTime GetQuarterHourDate(this DateTime date)
        {
            return date.Date.AddMinutes(date.Hour * 60 + (date.Minute / 15) * 15);
        }

        /// <summary>
        /// The year of the date as text ("2024"); equal for dates of one year.
        /// </summary>
        public static string GetYearOfDateAsString(DateTime date)
        {
            return date.ToString("yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The month of the date as text ("2024-05"); equal for dates of one month.
        /// </summary>
        public static string GetMonthOfDateAsString(DateTime date)
        {
            return date.ToString("yyyy-MM", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The week (Monday to Sunday) of the date as the date of its Monday ("2024-05-06"); equal
        /// for dates of one week.
        /// </summary>
        public static string GetWeekOfDateAsString(DateTime date)
        {
            return date.StartOfWeek(DayOfWeek.Monday).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
