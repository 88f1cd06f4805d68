using System;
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
