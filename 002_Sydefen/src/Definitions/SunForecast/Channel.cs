using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SunForecast
{
    /// <summary>
    /// A consumer the sun forecast places running times for: its power (W) and the duration
    /// (min) it needs, its priority and placement rules, and at run time its appointments.
    /// </summary>
    [Serializable]
    public class Channel : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public Guid GUID { get; set; } = Guid.NewGuid();

        public int Power { get; set; } = 1000;

        public int Duration { get; set; } = 60;

        public int Priority { get; set; } = 1;

        /// <summary>
        /// May run on mains power; otherwise the channel runs only on surplus sun power.
        /// </summary>
        public bool CanUseMains { get; set; }

        /// <summary>
        /// Its running time may be split into several appointments.
        /// </summary>
        public bool AllowSplit { get; set; }

        /// <summary>
        /// Its running time may reach into the following days.
        /// </summary>
        public bool AllowDayCrossing { get; set; }

        /// <summary>
        /// A running appointment may still be moved by a new placement.
        /// </summary>
        public bool AllowMoveIfRunning { get; set; }

        /// <summary>
        /// May be placed after a preserved appointment when the forecast fell to zero.
        /// </summary>
        public bool AllowPostPlaning { get; set; }

        /// <summary>
        /// Once placed for the current day, the placement stays for the day.
        /// </summary>
        public bool LockCurrentDay { get; set; }

        /// <summary>
        /// Placed only when a forced placement is asked.
        /// </summary>
        public bool OnlyOnRequest { get; set; }

        /// <summary>
        /// Placed only in the times the channel restriction calendar allows.
        /// </summary>
        public bool RestrictByCalendar { get; set; }

        /// <summary>
        /// The channel's colour in the calendar, kept as ARGB so that the channel loads where WPF
        /// is missing (the server under Mono).
        /// </summary>
        private uint _OutputColorArgb = 0xFFFFA500;

        [XmlIgnore]
        public System.Windows.Media.Color OutputColor
        {
            get
            {
                return System.Windows.Media.Color.FromArgb((byte)(_OutputColorArgb >> 24), (byte)(_OutputColorArgb >> 16),
                    (byte)(_OutputColorArgb >> 8), (byte)_OutputColorArgb);
            }
            set
            {
                _OutputColorArgb = ((uint)value.A << 24) | ((uint)value.R << 16) | ((uint)value.G << 8) | value.B;
            }
        }

        /// <summary>
        /// OutputColor as saved, its ARGB value, so that the serializer does without WPF.
        /// </summary>
        [Browsable(false)]
        [XmlElement("OutputColor")]
        public uint OutputColorArgb
        {
            get { return _OutputColorArgb; }
            set { _OutputColorArgb = value; }
        }

        #region Run time

        [XmlIgnore]
        public bool Deactivated { get; set; }

        /// <summary>
        /// Placed for the rest of the day even without enough sun (forced by a request).
        /// </summary>
        [XmlIgnore]
        public bool ForcePlacement { get; set; }

        /// <summary>
        /// The latest start a forced placement may take.
        /// </summary>
        [XmlIgnore]
        public DateTime? TemporarryForcePlacementLatestStart { get; set; }

        /// <summary>
        /// No new placement for the current day.
        /// </summary>
        [XmlIgnore]
        public bool LockForToday { get; set; }

        [XmlIgnore]
        public List<SimpleAppointment> Appointments { get; set; } = new List<SimpleAppointment>();

        /// <summary>
        /// Appointments the last placement added.
        /// </summary>
        [XmlIgnore]
        public List<SimpleAppointment> NewAppointments { get; set; } = new List<SimpleAppointment>();

        /// <summary>
        /// Appointments kept from before the placement (running or locked ones).
        /// </summary>
        [XmlIgnore]
        public List<SimpleAppointment> PreservedAppointments { get; set; } = new List<SimpleAppointment>();

        #endregion Run time

        /// <summary>
        /// The power (W) the channel takes while it runs.
        /// </summary>
        public int GetEnergyConsumption()
        {
            return Power;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Channel other = (Channel)isc;
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            GUID = other.GUID;
            Power = other.Power;
            Duration = other.Duration;
            Priority = other.Priority;
            CanUseMains = other.CanUseMains;
            AllowSplit = other.AllowSplit;
            AllowDayCrossing = other.AllowDayCrossing;
            AllowMoveIfRunning = other.AllowMoveIfRunning;
            AllowPostPlaning = other.AllowPostPlaning;
            LockCurrentDay = other.LockCurrentDay;
            OnlyOnRequest = other.OnlyOnRequest;
            RestrictByCalendar = other.RestrictByCalendar;
            OutputColor = other.OutputColor;
        }
    }
}
