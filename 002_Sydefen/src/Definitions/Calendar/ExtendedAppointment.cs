using System;
using System.Xml.Serialization;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Compatibility;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// A scheduler appointment with what the calendar adds to it: the output whose values it
    /// sends at its start and end, and where it came from (Outlook, an iCal file).
    /// </summary>
    public class ExtendedAppointment
    {
        /// <summary>
        /// An empty (normal) appointment, which the XmlSerializer fills from a saved calendar.
        /// </summary>
        public ExtendedAppointment() : this(null, StaticAppointmentFactory.CreateAppointment(AppointmentType.Normal))
        {
        }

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
        /// Times, texts, label and recurrence of the appointment (saved through the stored form below).
        /// </summary>
        [XmlIgnore]
        public Appointment DevXpressAppointment { get; private set; }

        #region Stored form
        // The scheduler appointment's kind, times, texts and label as the XmlSerializer saves and
        // restores them (its recurrence goes as ReccurrenceInfoXml).
        public AppointmentType Type { get => DevXpressAppointment.Type; set => DevXpressAppointment.Type = value; }

        public DateTime Start { get => DevXpressAppointment.Start; set => DevXpressAppointment.Start = value; }

        public DateTime End { get => DevXpressAppointment.End; set => DevXpressAppointment.End = value; }

        public string Subject { get => DevXpressAppointment.Subject; set => DevXpressAppointment.Subject = value; }

        public string Description { get => DevXpressAppointment.Description; set => DevXpressAppointment.Description = value; }

        public string Location { get => DevXpressAppointment.Location; set => DevXpressAppointment.Location = value; }

        public int LabelId { get => DevXpressAppointment.LabelId; set => DevXpressAppointment.LabelId = value; }

        public bool AllDay { get => DevXpressAppointment.AllDay; set => DevXpressAppointment.AllDay = value; }
        #endregion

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
