/*
 * Describes one calendar appointment for serialization: its start and end times, subject,
 * description, numeric label, DevExpress appointment type and recurrence rules. It also carries an
 * output Guid and two switches choosing whether the start and end values are sent. The three
 * string members backed by private fields start as empty strings, not null, when the object is
 * built with new.
 */
using System;
using System.Runtime.Serialization;
using DevExpress.XtraScheduler;
using Sydefen.Definitions.Calendar;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class CalendarAppointmentPacket
    {
        [DataMember]
        public string UniqueName { get; set; }
        [DataMember]
        public bool SendStartValue { get; set; }
        [DataMember]
        public bool SendEndValue { get; set; }
        [DataMember]
        public Guid OutputId { get; set; }
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
        [DataMember]
        public string Subject { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int Label { get; set; }
        [DataMember]
        public AppointmentType EventType { get; set; }
        /// <summary>
        /// Recurrence travels as XML text rather than as an object, so the receiver has to parse it
        /// back itself.
        /// </summary>
        [DataMember]
        public string RecurrenceInfoXml { get; set; }
		
        [DataMember]
        public string SyncOutlook
		{
			get { return _SyncOutlook; }
			set { _SyncOutlook = value; }
		}
		private string _SyncOutlook = String.Empty;

        [DataMember]
        public string iCalImport
        {
            get { return _iCalImport; }
            set { _iCalImport = value; }
        }
        private string _iCalImport = string.Empty;

		[DataMember]
		public string LocationField
		{
			get { return _LocationField; }
			set { _LocationField = value; }
		}
		private string _LocationField = String.Empty;

	}
}
