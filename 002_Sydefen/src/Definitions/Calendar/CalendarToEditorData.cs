using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// What a calendar sends to its editor, and the editor back to the calendar: the outputs and
    /// the appointments, who sent them and for which client.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CalendarToEditorData
    {
        /// <summary>
        /// The client that changed the calendar (the editor stamps it unless DeleteClientId is
        /// set).
        /// </summary>
        [DataMember]
        public int ClientID { get; set; }

        /// <summary>
        /// The data is for every client: the editor leaves ClientID as it is.
        /// </summary>
        [DataMember]
        public bool DeleteClientId { get; set; }

        [DataMember]
        public CalendarDataSender Sender { get; set; }

        /// <summary>
        /// Every user sees every appointment (no user filter of the outputs).
        /// </summary>
        [DataMember]
        public bool IgnoreUserManagement { get; set; }

        /// <summary>
        /// The data is meant for the simple calendar views.
        /// </summary>
        [DataMember]
        public bool IsSimpleCalendarPacket { get; set; }

        [DataMember]
        public CalendarOutputList Outputs { get; set; }

        [DataMember]
        public CalendarAppointmentList Appointments { get; set; }
    }
}
