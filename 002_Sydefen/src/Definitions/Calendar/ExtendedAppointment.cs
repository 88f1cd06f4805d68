using System;
using DevExpress.XtraScheduler;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// A scheduler appointment with what the calendar adds to it: the output whose values it
    /// sends at its start and end, and where it came from (Outlook, an iCal file).
    /// </summary>
    public class ExtendedAppointment
    {
        public ExtendedAppointment(string name, Appointment appointment)
        {
            Name = name;
            DevXpressAppointment = appointment;
        }

        /// <summary>
        /// The unique name of the appointment in its calendar.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Times, texts, label and recurrence of the appointment.
        /// </summary>
        public Appointment DevXpressAppointment { get; private set; }

        /// <summary>
        /// Id of the calendar output that sends the appointment's values.
        /// </summary>
        public Guid OutputId { get; set; }

        /// <summary>
        /// Whether the output's start value is sent when the appointment begins.
        /// </summary>
        public bool SendStartValue { get; set; }

        /// <summary>
        /// Whether the output's end value is sent when the appointment ends.
        /// </summary>
        public bool SendEndValue { get; set; }

        /// <summary>
        /// The recurrence of a recurring (pattern) appointment as XML; empty for every other
        /// appointment. Setting an empty text leaves the recurrence as it is.
        /// </summary>
        public string ReccurrenceInfoXml
        {
            get
            {
                return DevXpressAppointment.Type == AppointmentType.Pattern ? DevXpressAppointment.RecurrenceInfo.ToXml() : string.Empty;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    DevXpressAppointment.RecurrenceInfo.FromXml(value);
                }
            }
        }

        /// <summary>
        /// Id of the Outlook appointment this one is synchronised with; empty if none.
        /// </summary>
        public string SyncOutlook { get; set; } = string.Empty;

        /// <summary>
        /// Id of the iCal entry this appointment was imported from; empty if none.
        /// </summary>
        public string iCalImport { get; set; } = string.Empty;

        public string LocationField { get; set; } = string.Empty;
    }
}
