using System;
using DevExpress.XtraScheduler;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// An appointment of a calendar under its unique name. It is an entry of the calendar's
    /// appointment list (found by its name); it becomes no shared property of its own.
    /// </summary>
    public class CalendarAppointment : ISharedPropertyCandidate
    {
        private bool _InUse;

        public string Name { get; set; }

        public ExtendedAppointment Appointment { get; set; }

        public SharedPropertyID SPID { get; set; }

        #region Running

        /// <summary>
        /// True when the moment lies in the appointment or in one of its occurrences.
        /// </summary>
        public bool IsCurrentlyRunning(DateTime now)
        {
            ExtendedAppointment occurrence = null;
            DateTime start = DateTime.MinValue, end = DateTime.MinValue;
            return IsCurrentlyRunning(now, ref occurrence, ref start, ref end);
        }

        /// <summary>
        /// True when the moment lies in the appointment (from its start, before its end) or, for a
        /// recurring one, in one of its occurrences; the occurrence (the appointment itself when
        /// it does not recur) and its start and end are given back then (by out:
        /// CalendarAppointmentExtensions).
        /// </summary>
        public bool IsCurrentlyRunning(DateTime now, ref ExtendedAppointment occurrence, ref DateTime start, ref DateTime end)
        {
            Appointment appointment = Appointment?.DevXpressAppointment;
            if (appointment == null || appointment.Type == AppointmentType.DeletedOccurrence)
            {
                return false;
            }
            TimeSpan duration = appointment.End - appointment.Start;
            DateTime? occurrenceStart = appointment.Type == AppointmentType.Pattern
                ? LastOccurrenceStart(appointment.RecurrenceInfo, appointment.Start, now)
                : appointment.Start;
            if (!occurrenceStart.HasValue || now < occurrenceStart.Value || now >= occurrenceStart.Value + duration)
            {
                return false;
            }
            start = occurrenceStart.Value;
            end = occurrenceStart.Value + duration;
            if (appointment.Type == AppointmentType.Pattern)
            {
                Appointment single = DevExpress.XtraScheduler.Compatibility.StaticAppointmentFactory.CreateAppointment(AppointmentType.Occurrence, start, end, appointment.Subject);
                single.Description = appointment.Description;
                occurrence = new ExtendedAppointment(Appointment.Name, single) { OutputId = Appointment.OutputId, SendStartValue = Appointment.SendStartValue, SendEndValue = Appointment.SendEndValue };
            }
            else
            {
                occurrence = Appointment;
            }
            return true;
        }

        /// <summary>
        /// Start of the last occurrence of the recurrence that starts at or before now (within
        /// the recurrence's range); null when none does.
        /// </summary>
        private static DateTime? LastOccurrenceStart(RecurrenceInfo recurrence, DateTime first, DateTime now)
        {
            if (now < first)
            {
                return null;
            }
            int periodicity = Math.Max(1, recurrence.Periodicity);
            DateTime? last = null;
            int count = 0;
            Func<DateTime, bool> inRange = t =>
                (recurrence.Range != RecurrenceRange.EndByDate || t.Date <= recurrence.End.Date)
                && (recurrence.Range != RecurrenceRange.OccurrenceCount || count < recurrence.OccurrenceCount);
            switch (recurrence.Type)
            {
                case RecurrenceType.Minutely:
                case RecurrenceType.Hourly:
                case RecurrenceType.Daily:
                    {
                        TimeSpan step = recurrence.Type == RecurrenceType.Minutely ? TimeSpan.FromMinutes(periodicity)
                            : recurrence.Type == RecurrenceType.Hourly ? TimeSpan.FromHours(periodicity) : TimeSpan.FromDays(periodicity);
                        long index = (now - first).Ticks / step.Ticks;
                        if (recurrence.Range == RecurrenceRange.OccurrenceCount)
                        {
                            index = Math.Min(index, recurrence.OccurrenceCount - 1);
                        }
                        DateTime t = first + TimeSpan.FromTicks(step.Ticks * index);
                        return recurrence.Range != RecurrenceRange.EndByDate || t.Date <= recurrence.End.Date ? t : (DateTime?)null;
                    }
                case RecurrenceType.Weekly:
                    {
                        DateTime weekStart = first.Date.AddDays(-(int)first.DayOfWeek);
                        for (DateTime week = weekStart; week <= now; week = week.AddDays(7 * periodicity))
                        {
                            for (int d = 0; d < 7; d++)
                            {
                                DateTime t = week.AddDays(d) + first.TimeOfDay;
                                if (t < first || t > now || ((int)recurrence.WeekDays & (1 << (int)t.DayOfWeek)) == 0)
                                {
                                    continue;
                                }
                                if (!inRange(t))
                                {
                                    return last;
                                }
                                last = t;
                                count++;
                            }
                        }
                        return last;
                    }
                default:
                    {
                        int months = recurrence.Type == RecurrenceType.Yearly ? 12 * periodicity : periodicity;
                        for (DateTime t = first; t <= now; t = first.AddMonths(months * count))
                        {
                            if (!inRange(t))
                            {
                                break;
                            }
                            last = t;
                            count++;
                        }
                        return last;
                    }
            }
        }

        #endregion Running

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return Name;
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            CalendarAppointment other = (CalendarAppointment)isc;
            Name = other.Name;
            Appointment = other.Appointment;
        }

        public Type GetTypeSending()
        {
            return null;
        }

        public Type[] GetTypeReceiving()
        {
            return null;
        }

        #endregion
    }
}
