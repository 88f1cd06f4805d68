// Stand-in for DevExpress WinForms (DevExpress.XtraScheduler), written from the project's calls: the occurrences
// of a recurring (pattern) appointment. Occurrence n starts at the n-th date of the recurrence counted from the
// pattern's start (every Periodicity minutes, hours, days, weeks on their week days, months on the start's day
// of the month or years on its date), at the start's time of day, and lasts as long as the pattern.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    /// <summary>A span of time: from Start to End.</summary>
    public class TimeInterval
    {
        public TimeInterval(DateTime start, DateTime end) { Start = start; End = end; }

        public DateTime Start { get; }
        public DateTime End { get; }
    }

    public partial class Appointment
    {
        /// <summary>The occurrence of this pattern with the given index (null if there is none).</summary>
        public Appointment GetOccurrence(int index)
        {
            int i = 0;
            foreach (DateTime start in OccurrenceCalculator.CreateInstance(RecurrenceInfo).Starts(this))
            {
                if (i++ == index)
                {
                    return new Appointment(AppointmentType.Occurrence) { Start = start, End = start + Duration, Subject = Subject, Description = Description, Location = Location, LabelId = LabelId, AllDay = AllDay };
                }
            }
            return null;
        }
    }

    /// <summary>Finds the occurrences of a pattern appointment under its recurrence.</summary>
    public class OccurrenceCalculator
    {
        // Days searched ahead for the next date of a day-based recurrence before it counts as ended.
        private const int SearchDays = 366 * 100;
        private readonly RecurrenceInfo _Info;

        private OccurrenceCalculator(RecurrenceInfo info) { _Info = info; }

        public static OccurrenceCalculator CreateInstance(RecurrenceInfo info) => new OccurrenceCalculator(info);

        /// <summary>The start of the first occurrence after the time; DateTime.MaxValue if none follows.</summary>
        public DateTime FindNextOccurrenceTimeAfter(DateTime time, Appointment pattern)
        {
            foreach (DateTime start in Starts(pattern))
            {
                if (start > time) return start;
            }
            return DateTime.MaxValue;
        }

        /// <summary>The index of the first occurrence that overlaps the interval; -1 if none does.</summary>
        public int FindFirstOccurrenceIndex(TimeInterval interval, Appointment pattern)
        {
            int index = 0;
            foreach (DateTime start in Starts(pattern))
            {
                if (start >= interval.End) return -1;
                if (start + pattern.Duration > interval.Start) return index;
                index++;
            }
            return -1;
        }

        /// <summary>The starts of the pattern's occurrences in their order, as far as its range goes.</summary>
        internal IEnumerable<DateTime> Starts(Appointment pattern)
        {
            int periodicity = Math.Max(1, _Info.Periodicity);
            int count = 0;
            if (_Info.Type == RecurrenceType.Minutely || _Info.Type == RecurrenceType.Hourly)
            {
                TimeSpan step = _Info.Type == RecurrenceType.Hourly ? TimeSpan.FromHours(periodicity) : TimeSpan.FromMinutes(periodicity);
                for (DateTime start = pattern.Start; start < DateTime.MaxValue - step; start += step)
                {
                    if (!InRange(start, count++)) yield break;
                    yield return start;
                }
                yield break;
            }
            DateTime first = pattern.Start;
            for (int day = 0; day < SearchDays; day++)
            {
                DateTime date = first.Date.AddDays(day);
                if (!OccursOn(first, date, periodicity)) continue;
                DateTime start = date + first.TimeOfDay;
                if (!InRange(start, count++)) yield break;
                yield return start;
            }
        }

        private bool InRange(DateTime start, int index)
        {
            switch (_Info.Range)
            {
                case RecurrenceRange.OccurrenceCount: return index < _Info.OccurrenceCount;
                case RecurrenceRange.EndByDate: return start.Date <= _Info.End.Date;
                default: return true;
            }
        }

        private bool OccursOn(DateTime first, DateTime date, int periodicity)
        {
            int days = (date - first.Date).Days;
            switch (_Info.Type)
            {
                case RecurrenceType.Daily:
                    return days % periodicity == 0;
                case RecurrenceType.Weekly:
                    int weeks = (days + (int)first.DayOfWeek) / 7;
                    return (_Info.WeekDays & (WeekDays)(1 << (int)date.DayOfWeek)) != 0 && weeks % periodicity == 0;
                case RecurrenceType.Monthly:
                    int months = (date.Year - first.Year) * 12 + date.Month - first.Month;
                    return date.Day == first.Day && months % periodicity == 0;
                default:
                    return date.Month == first.Month && date.Day == first.Day && (date.Year - first.Year) % periodicity == 0;
            }
        }
    }
}
