using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Feig
{
    /// <summary>
    /// A FEIG RFID reader of the access component: its name and network address (IP) and port. Its
    /// key in the list is its ID as text. While the component runs, the reader keeps the calendars
    /// of its users and groups and the last values of its status points (not stored).
    /// </summary>
    [Serializable]
    public class FeigScanner : SharedPropertyCandidateEntry
    {
        #region Properties
        public int ID { get; set; }

        public string Address { get; set; } = string.Empty;

        public int Port { get; set; } = 10001;
        #endregion Properties

        #region Runtime (not stored)
        [XmlIgnore]
        public CalendarAppointmentList _Appointments = new CalendarAppointmentList();

        [XmlIgnore]
        public CalendarAppointmentList _GroupAppointments = new CalendarAppointmentList();

        /// <summary>
        /// The last value sent on each status point, by the point's suffix.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, object> LastValues = new Dictionary<string, object>();

        /// <summary>
        /// Keeps the value as the status point's last one; true when it differs from the one before
        /// (or there was none).
        /// </summary>
        public bool ValueChanged(string spSuffix, object value)
        {
            lock (LastValues)
            {
                object last;
                bool known = LastValues.TryGetValue(spSuffix, out last);
                LastValues[spSuffix] = value;
                return !known || !Equals(last, value);
            }
        }
        #endregion

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            FeigScanner other = (FeigScanner)isc;
            Name = other.Name;
            ID = other.ID;
            Address = other.Address;
            Port = other.Port;
        }

        /// <summary>
        /// The reader's shared properties are made by the component.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new[] { typeof(object) };
        }
        #endregion ISharedPropertyCandidate
    }
}
