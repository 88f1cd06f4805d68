/*
 * Static helpers for elapsed-tick checks, relative date tests, tolerance comparisons, hour
 * rounding and week arithmetic based on the German culture. Each Current/Last pair measures
 * against DateTime.Now at the time of the call. Each Last test is built from its Current test: the
 * stamp is shifted one unit forward, and the test asks whether it is outside the current unit
 * before the shift and inside it after. The week-navigation methods step one day at a time,
 * comparing week numbers from InteractiveGetWeekOfYearDE, and then walk on to a fixed weekday.
 */
using System;
using System.Globalization;

namespace Sydefen.Utils
{
    public class TimeFunctions
    {
        /// <summary>
        /// Checks if nTicksMs-dTicksMs is greater than nDelayTimeMs
        /// </summary>
        /// <param name="startTicksMs">Start time in Milliseconds</param>
        /// <param name="delayMs">In milliseconds</param>
        /// <returns>True if nTicksMs-dTicksMs is greater than nDelayTimeMs</returns>
        public static bool IsTimeoutEllapsed(Int32 startTicksMs, Int32 delayMs)
        {
            // startTicksMs must also come from Environment.TickCount for the difference to mean
            // elapsed milliseconds.
            return IsTimeoutEllapsed(startTicksMs, delayMs, Environment.TickCount);
        }

        /// <summary>
        /// Checks if nTicksMs-dTicksMs is greater than nDelayTimeMs
        /// </summary>
        /// <param name="startTicksMs">Start time in Milliseconds</param>
        /// <param name="delayMs">In milliseconds</param>
        /// <returns>True if nTicksMs-dTicksMs is greater than nDelayTimeMs</returns>
        public static bool IsTimeoutEllapsed(Int32 startTicksMs, Int32 delayMs, Int32 nowTicksMs)
        {
            // In the default unchecked context Int32 subtraction wraps, so a start taken just
            // before rollover still yields a small positive difference. Example: start 1000, delay
            // 500, now 1600 gives dif 600, which is true; now 1500 gives exactly 500, which is
            // false because the test is strictly greater.
            Int32 dif = nowTicksMs - startTicksMs;
            if (dif > delayMs)
            {
                return true;
            }
            else if (dif < 0)
            {
                // ticks are overflow
                return true;
            }

            return false;
        }

        /// <summary>
        /// yyy prints the year with at least three digits, and fffffff prints seven fractional
        /// digits, which is the full 100-nanosecond tick resolution. A colon, not a dot, separates
        /// the seconds from the fraction.
        /// </summary>
        public const string PRECISION_TIME_FORMAT = "yyy.MM.dd HH:mm:ss:fffffff";
        public const string PRECISION_TIME_FORMAT_WITHOUT_FRACTIONS = "yyy.MM.dd HH:mm:ss";

        public static bool IsLastYear(DateTime timeStamp)
        {
            // True only for stamps from the calendar year just before DateTime.Now's year.
            DateTime nextYearStamp = timeStamp.AddYears(1);
            if ((IsCurrentYear(timeStamp) == false) && (IsCurrentYear(nextYearStamp) == true))
            {
                return true;
            }

            return false;
        }

        public static bool IsCurrentYear(DateTime timeStamp)
        {
            if (DateTime.Now.Year == timeStamp.Year)
            {
                return true;
            }

            return false;
        }

        public static bool IsLastMonth(DateTime timeStamp)
        {
            DateTime nextMonthStamp = timeStamp.AddMonths(1);
            if ((IsCurrentMonth(timeStamp) == false) && (IsCurrentMonth(nextMonthStamp) == true))
            {
                return true;
            }

            return false;
        }

        public static bool IsCurrentMonth(DateTime timeStamp)
        {
            // Stamps from an earlier year are rejected first; after that, only the month numbers
            // of now and the stamp are compared.
            if (DateTime.Now.Year > timeStamp.Year)
            {
                return false;
            }

            if (DateTime.Now.Month == timeStamp.Month)
            {
                return true;
            }

            return false;
        }

        public static bool IsLastWeek(DateTime timeStamp)
        {
            // A stamp belongs to last week when it is outside the current week, but moving it
            // seven days forward brings it inside.
            DateTime nextWeekStamp = timeStamp.AddDays(7);
            if ((IsCurrentWeek(timeStamp) == false) && (IsCurrentWeek(nextWeekStamp) == true))
            {
                return true;
            }

            return false;
        }

        public static bool IsCurrentWeek(DateTime timeStamp)
        {
            // The week runs in DayOfWeek enum order, from Sunday (0) to Saturday (6), capped at
            // seven days of age. Example: now Wednesday (3) and a stamp on Monday two days earlier
            // gives true; a stamp on the previous Friday (5) gives false, since 3 < 5.
            TimeSpan ts = DateTime.Now - timeStamp;
            if (ts.TotalDays >= 7)
            {
                return false;
            }

            if (DateTime.Now.DayOfWeek < timeStamp.DayOfWeek)
            {
                return false;
            }

            if (DateTime.Now.DayOfWeek >= timeStamp.DayOfWeek)
            {
                return true;
            }

            if (ts.TotalDays < 1)
            {
                return true;
            }

            return false;
        }

        public static bool IsLastDay(DateTime timeStamp)
        {
            // This is a rolling window rather than a calendar day: true when the stamp is at least
            // 24 and under 48 hours old.
            TimeSpan ts = DateTime.Now - timeStamp;
            if (ts.TotalDays >= 1 && ts.TotalDays < 2)
            {
                return true;
            }

            return false;
        }

        public static bool IsCurrentDay(DateTime timeStamp)
        {
            // Any stamp under 24 hours old counts, including future stamps, because their span is
            // negative.
            TimeSpan ts = DateTime.Now - timeStamp;
            if (ts.TotalDays < 1)
            {
                return true;
            }

            return false;
        }

        public static bool IsLastHour(DateTime timeStamp)
        {
            // Same rolling scheme in hours: last hour means one to under two hours old, and the
            // current hour is anything younger.
            TimeSpan ts = DateTime.Now - timeStamp;
            if (ts.TotalHours >= 1 && ts.TotalHours < 2)
            {
                return true;
            }

            return false;
        }

        public static bool IsCurrentHour(DateTime timeStamp)
        {
            TimeSpan ts = DateTime.Now - timeStamp;
            if (ts.TotalHours < 1)
            {
                return true;
            }

            return false;
        }

        public static bool IsValueLessOrInVicinity(DateTime dt1, DateTime dt2, int nSeconds)
        {
            bool rc = false;
            // An earlier dt1 passes outright; an equal or later dt1 passes only within the
            // tolerance.
            if (dt1 < dt2)
            {
                rc = true;
            }
            else
            {
                rc = IsValueInVicinity(dt1, dt2, nSeconds);
            }

            return rc;
        }

        public static bool IsValueInVicinity(DateTime dt1, DateTime dt2, int nSeconds)
        {
            double dDeltaMilliSeconds = (dt1 - dt2).TotalMilliseconds;
            // The comparison on the absolute difference is strict. Example: dt1 two seconds from
            // dt2 with nSeconds 2 gives 2000 < 2000, which is false; with nSeconds 3 it is true.
            if (Math.Abs(dDeltaMilliSeconds) < (nSeconds + 0) * 1000)
            {
                return true;
            }

            return false;
        }

        public static bool IsValueLessOrInMilisecondsVicinity(DateTime dt1, DateTime dt2, int nMiliSeconds)
        {
            bool rc = false;
            if (dt1 < dt2)
            {
                rc = true;
            }
            else
            {
                rc = IsValueInMilisecondsVicinity(dt1, dt2, nMiliSeconds);
            }

            return rc;
        }

        public static bool IsValueInMilisecondsVicinity(DateTime dt1, DateTime dt2, int nMiliSeconds)
        {
            double dDeltaMilliSeconds = (dt1 - dt2).TotalMilliseconds;
            // Same rule as IsValueInVicinity, with the tolerance given directly in milliseconds.
            if (Math.Abs(dDeltaMilliSeconds) < (nMiliSeconds + 0))
            {
                return true;
            }

            return false;
        }

        public static DateTime GetEvenHourDateTime(DateTime dt)
        {
            // Rounds to the nearest hour, with half past rounding up; seconds are dropped and Kind
            // is kept. Example: 14:29:59 becomes 14:00, 14:30 becomes 15:00, and 23:45 becomes the
            // next day's 00:00 through AddHours.
            if (dt.Minute < 30)
            {
                return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0, dt.Kind);
            }

            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0, dt.Kind).AddHours(1);
        }


        public static int CalculateMsTillNextFullHour(DateTime dt)
        {
            // Adds the whole minutes and seconds left after the current second, then the rest of
            // the current second. Example: 10:59:59.999 gives 0 + 0 + 1 = 1 ms; 10:00:00.000 gives
            // 3540000 + 59000 + 1000 = 3600000 ms.
            int onlyMinutesTillNextHour = 59 - dt.Minute;
            int onlySecondsTillNextHour = 59 - dt.Second;
            int onlyMilliSecondsTillNextHour = 1000 - dt.Millisecond;

            int msTillNextHour = onlyMinutesTillNextHour * 60000 + onlySecondsTillNextHour * 1000 + onlyMilliSecondsTillNextHour;
            return msTillNextHour;
        }

        public static int InteractiveGetWeekOfYearDE(DateTime dt)
        {
            //CalendarWeekRule(), which has three possible values: FirstFourDayWeek, FirstDay and FirstFullWeek.

            CultureInfo ci = new CultureInfo("de-DE");
            // Week rule, first weekday and calendar come from the de-DE culture, not the machine's
            // current culture.
            Calendar myCal = ci.DateTimeFormat.Calendar;
            int intWeek = myCal.GetWeekOfYear(dt, ci.DateTimeFormat.CalendarWeekRule, ci.DateTimeFormat.FirstDayOfWeek);
            return intWeek;
        }

        public static DateTime GetWeekBeforeStartDate(DateTime dtWeek)
        {
            int myWeek = InteractiveGetWeekOfYearDE(dtWeek);
            DateTime weekBefore = dtWeek;
            // Steps back until the week number differs, which lands in the preceding week, also
            // across a year boundary where the numbers jump. It then continues back to that week's
            // Monday. Time of day is kept.
            while (myWeek == InteractiveGetWeekOfYearDE(weekBefore))
            {
                weekBefore = weekBefore.AddDays(-1);
            }

            while (weekBefore.DayOfWeek != DayOfWeek.Monday)
            {
                weekBefore = weekBefore.AddDays(-1);
            }

            return weekBefore;
        }

        public static DateTime GetMiddleOfBeforeWeekBeforeStartDate(DateTime dtWeek)
        {
            int myWeek = InteractiveGetWeekOfYearDE(dtWeek);
            DateTime weekBefore = dtWeek;
            // Same backward walk into the preceding week, stopping at Wednesday instead of Monday.
            while (myWeek == InteractiveGetWeekOfYearDE(weekBefore))
            {
                weekBefore = weekBefore.AddDays(-1);
            }

            while (weekBefore.DayOfWeek != DayOfWeek.Wednesday)
            {
                weekBefore = weekBefore.AddDays(-1);
            }

            return weekBefore;
        }

        public static DateTime GetMiddleOfAfterWeekAfterStartDate(DateTime dtWeek)
        {
            int myWeek = InteractiveGetWeekOfYearDE(dtWeek);
            DateTime weekBefore = dtWeek;
            // Mirror of the backward walk: forward until the week number changes, then forward to
            // the first Wednesday.
            while (myWeek == InteractiveGetWeekOfYearDE(weekBefore))
            {
                weekBefore = weekBefore.AddDays(1);
            }

            while (weekBefore.DayOfWeek != DayOfWeek.Wednesday)
            {
                weekBefore = weekBefore.AddDays(1);
            }

            return weekBefore;
        }

        public static DateTime GetMiddleOfWeek(DateTime dtWeek)
        {
            DateTime weekWithCorrectFiveDays = dtWeek;

            // Moves to the Wednesday of a Monday-to-Sunday week, so Sunday goes back four days to
            // the preceding Monday's week. Wednesday has no case and is returned unchanged.
            switch (weekWithCorrectFiveDays.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    weekWithCorrectFiveDays = weekWithCorrectFiveDays.AddDays(2);
                    break;

                case DayOfWeek.Tuesday:
                    weekWithCorrectFiveDays = weekWithCorrectFiveDays.AddDays(1);
                    break;

                case DayOfWeek.Thursday:
                    weekWithCorrectFiveDays = weekWithCorrectFiveDays.AddDays(-1);
                    break;

                case DayOfWeek.Friday:
                    weekWithCorrectFiveDays = weekWithCorrectFiveDays.AddDays(-2);
                    break;

                case DayOfWeek.Saturday:
                    weekWithCorrectFiveDays = weekWithCorrectFiveDays.AddDays(-3);
                    break;

                case DayOfWeek.Sunday:
                    weekWithCorrectFiveDays = weekWithCorrectFiveDays.AddDays(-4);
                    break;
            }

            return weekWithCorrectFiveDays;
        }
    }
}
