using System;
using System.Collections.Generic;
using System.Xml.Serialization;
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

        /// <summary>
        /// Where the appointment came from: "OUTLOOK_SYNC" for one synchronized from Outlook,
        /// "ICAL_IMPORT" for one imported from an iCalendar file, and the location the import
        /// brought (kept apart from the label name).
        /// </summary>
        public string SyncOutlook { get; set; } = string.Empty;

        public string iCalImport { get; set; } = string.Empty;

        public string LocationField { get; set; } = string.Empty;

        public CalendarAppointment()
        {
        }

        /// <summary>
        /// An appointment that drives the output outputId: it sends its value at its start and/or
        /// its end, as the flags say.
        /// </summary>
        public CalendarAppointment(string name, ExtendedAppointment appointment, bool sendStartValue, bool sendEndValue, Guid outputId, string syncOutlook, string iCalImport, string locationField)
        {
            Name = name;
            Appointment = appointment;
            appointment.SendStartValue = sendStartValue;
            appointment.SendEndValue = sendEndValue;
            appointment.OutputId = outputId;
            SyncOutlook = syncOutlook;
            this.iCalImport = iCalImport;
            LocationField = locationField;
        }

        /// <summary>
        /// True when the appointment, or one occurrence of its recurrence, covers the time: gives that
        /// appointment and the occurrence's start and end. The recurrence (daily, weekly on its week
        /// days, monthly on the day of the month, yearly, hourly or minutely, every Periodicity) starts
        /// with the appointment's own start and ends by its date or after its count of occurrences.
        /// </summary>
        public bool IsCurrentlyRunning(DateTime now, ref ExtendedAppointment occurrence, ref DateTime periodStart, ref DateTime periodFinish)
        {
            DevExpress.XtraScheduler.Appointment app = Appointment == null ? null : Appointment.DevXpressAppointment;
            if (app == null)
            {
                return false;
            }
            TimeSpan duration = app.End - app.Start;
            List<DateTime> starts = new List<DateTime>();
            if (app.Type != AppointmentType.Pattern)
            {
                starts.Add(app.Start);
            }
            else if (app.RecurrenceInfo.Type == RecurrenceType.Hourly || app.RecurrenceInfo.Type == RecurrenceType.Minutely)
            {
                TimeSpan step = app.RecurrenceInfo.Type == RecurrenceType.Hourly ? TimeSpan.FromHours(Math.Max(1, app.RecurrenceInfo.Periodicity)) : TimeSpan.FromMinutes(Math.Max(1, app.RecurrenceInfo.Periodicity));
                if (now >= app.Start)
                {
                    long index = (now - app.Start).Ticks / step.Ticks;
                    DateTime start = app.Start + TimeSpan.FromTicks(step.Ticks * index);
                    if (WithinRange(app.RecurrenceInfo, start, index))
                    {
                        starts.Add(start);
                    }
                }
            }
            else
            {
                for (int back = 0; back <= (int)duration.TotalDays + 1; back++)
                {
                    DateTime start = now.Date.AddDays(-back) + app.Start.TimeOfDay;
                    if (start >= app.Start && OccursOn(app.RecurrenceInfo, app.Start, start) && WithinRange(app.RecurrenceInfo, start, CountBefore(app.RecurrenceInfo, app.Start, start)))
                    {
                        starts.Add(start);
                    }
                }
            }
            foreach (DateTime start in starts)
            {
                if (start <= now && now < start + duration)
                {
                    occurrence = Appointment;
                    periodStart = start;
                    periodFinish = start + duration;
                    return true;
                }
            }
            return false;
        }

        private static bool OccursOn(RecurrenceInfo recurrence, DateTime first, DateTime day)
        {
            int periodicity = Math.Max(1, recurrence.Periodicity);
            int days = (day.Date - first.Date).Days;
            switch (recurrence.Type)
            {
                case RecurrenceType.Daily:
                    return days % periodicity == 0;
                case RecurrenceType.Weekly:
                    int weeks = (days + (int)first.DayOfWeek) / 7;
                    return (recurrence.WeekDays & (WeekDays)(1 << (int)day.DayOfWeek)) != 0 && weeks % periodicity == 0;
                case RecurrenceType.Monthly:
                    int months = (day.Year - first.Year) * 12 + day.Month - first.Month;
                    return day.Day == first.Day && months % periodicity == 0;
                default:
                    return day.Month == first.Month && day.Day == first.Day && (day.Year - first.Year) % periodicity == 0;
            }
        }

        private static long CountBefore(RecurrenceInfo recurrence, DateTime first, DateTime start)
        {
            if (recurrence.Range != RecurrenceRange.OccurrenceCount)
            {
                return 0;
            }
            long count = 0;
            for (DateTime day = first.Date; day < start.Date && count < recurrence.OccurrenceCount; day = day.AddDays(1))
            {
                if (OccursOn(recurrence, first, day))
                {
                    count++;
                }
            }
            return count;
        }

        private static bool WithinRange(RecurrenceInfo recurrence, DateTime start, long index)
        {
            switch (recurrence.Range)
            {
                case RecurrenceRange.EndByDate:
                    return start.Date <= recurrence.End.Date;
                case RecurrenceRange.OccurrenceCount:
                    return index < recurrence.OccurrenceCount;
                default:
                    return true;
            }
        }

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

        /// <summary>
        /// The changed occurrences of a recurring appointment (moved or edited single dates), which
        /// the calendar and the charge station load with their pattern. Not saved: they are entries
        /// of the list themselves and are gathered again on every load.
        /// </summary>
        [XmlIgnore]
        public List<ExtendedAppointment> ChangedOccurances { get; set; } = new List<ExtendedAppointment>();

        /// <summary>
        /// A copy whose times can be shifted (the offset outputs' view of the appointment): the
        /// scheduler appointment with its times, texts and recurrence is copied.
        /// </summary>
        public object Clone()
        {
            CalendarAppointment copy = (CalendarAppointment)MemberwiseClone();
            copy.ChangedOccurances = new List<ExtendedAppointment>(ChangedOccurances);
            if (Appointment != null)
            {
                DevExpress.XtraScheduler.Appointment app = Appointment.DevXpressAppointment;
                DevExpress.XtraScheduler.Appointment appCopy = DevExpress.XtraScheduler.Compatibility.StaticAppointmentFactory.CreateAppointment(app.Type, app.Start, app.End, app.Subject);
                appCopy.Description = app.Description;
                appCopy.Location = app.Location;
                appCopy.LabelId = app.LabelId;
                appCopy.AllDay = app.AllDay;
                appCopy.RecurrenceInfo.FromXml(app.RecurrenceInfo.ToXml());
                appCopy.RecurrenceInfo.AllDay = app.RecurrenceInfo.AllDay;
                copy.Appointment = new ExtendedAppointment(Appointment.Name, appCopy)
                {
                    OutputId = Appointment.OutputId,
                    SendStartValue = Appointment.SendStartValue,
                    SendEndValue = Appointment.SendEndValue,
                    SyncOutlook = Appointment.SyncOutlook,
                    iCalImport = Appointment.iCalImport,
                    LocationField = Appointment.LocationField
                };
            }
            return copy;
        }

        /// <summary>
        /// Shifts the start (and so every occurrence's start) by the output's offset in days.
        /// </summary>
        public void ApplyStartOffset(int offset)
        {
            if (Appointment != null && offset != 0)
            {
                Appointment.DevXpressAppointment.Start = Appointment.DevXpressAppointment.Start.AddDays(offset);
            }
        }

        /// <summary>
        /// Shifts the end (and so every occurrence's end) by the output's offset in days.
        /// </summary>
        public void ApplyEndOffset(int offset)
        {
            if (Appointment != null && offset != 0)
            {
                Appointment.DevXpressAppointment.End = Appointment.DevXpressAppointment.End.AddDays(offset);
            }
        }

        /// <summary>
        /// True when an occurrence starts after the time: gives the first one's start and end.
        /// </summary>
        public bool HasNextStart(DateTime now, ref ExtendedAppointment occurrence, ref DateTime nextStart, ref DateTime nextEnd)
        {
            return NextOccurrence(now, false, ref occurrence, ref nextStart, ref nextEnd);
        }

        /// <summary>
        /// True when an occurrence ends after the time (a running one included): gives the start
        /// and end of the one that ends first.
        /// </summary>
        public bool HasNextEnd(DateTime now, ref ExtendedAppointment occurrence, ref DateTime start, ref DateTime nextEnd)
        {
            return NextOccurrence(now, true, ref occurrence, ref start, ref nextEnd);
        }

        private bool NextOccurrence(DateTime now, bool byEnd, ref ExtendedAppointment occurrence, ref DateTime nextStart, ref DateTime nextEnd)
        {
            DevExpress.XtraScheduler.Appointment app = Appointment == null ? null : Appointment.DevXpressAppointment;
            if (app == null)
            {
                return false;
            }
            TimeSpan duration = app.End - app.Start;
            // The first occurrence that may still end after now starts at most its duration earlier.
            DateTime from = byEnd ? now - duration : now;
            DateTime found = DateTime.MaxValue;
            if (app.Type != AppointmentType.Pattern)
            {
                if ((byEnd ? app.End > now : app.Start > now))
                {
                    found = app.Start;
                }
            }
            else if (app.RecurrenceInfo.Type == RecurrenceType.Hourly || app.RecurrenceInfo.Type == RecurrenceType.Minutely)
            {
                TimeSpan step = app.RecurrenceInfo.Type == RecurrenceType.Hourly ? TimeSpan.FromHours(Math.Max(1, app.RecurrenceInfo.Periodicity)) : TimeSpan.FromMinutes(Math.Max(1, app.RecurrenceInfo.Periodicity));
                long index = from < app.Start ? 0 : (from - app.Start).Ticks / step.Ticks + 1;
                DateTime start = app.Start + TimeSpan.FromTicks(step.Ticks * index);
                if (WithinRange(app.RecurrenceInfo, start, index))
                {
                    found = start;
                }
            }
            else
            {
                DateTime day = from.Date < app.Start.Date ? app.Start.Date : from.Date;
                DateTime last = day.AddDays(366 * Math.Max(1, app.RecurrenceInfo.Periodicity) + 1);
                for (; day <= last; day = day.AddDays(1))
                {
                    DateTime start = day + app.Start.TimeOfDay;
                    if (start > from && start >= app.Start && OccursOn(app.RecurrenceInfo, app.Start, start))
                    {
                        if (WithinRange(app.RecurrenceInfo, start, CountBefore(app.RecurrenceInfo, app.Start, start)))
                        {
                            found = start;
                        }
                        break;
                    }
                }
            }
            if (found == DateTime.MaxValue)
            {
                return false;
            }
            occurrence = Appointment;
            nextStart = found;
            nextEnd = found + duration;
            return true;
        }
    }
}
