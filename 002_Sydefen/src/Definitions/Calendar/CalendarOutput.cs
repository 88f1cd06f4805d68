using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.ConsumptionValueStorage;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// An output of a calendar: the appointments assigned to it send their start and end values
    /// through it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CalendarOutput
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Colour of its appointments in the calendar.
        /// </summary>
        [DataMember]
        public System.Windows.Media.Color OutputColor { get; set; }

        /// <summary>
        /// Users who see its appointments.
        /// </summary>
        [DataMember]
        public SelectedUserList SelectedUsers { get; set; }

        [DataMember]
        public bool AppointmentVisible { get; set; }
    }
}
