/*
 * Bundles a list of calendar outputs with a list of appointments; IsSimpleCalendarPacket has no
 * DataMember attribute, so it is not part of the serialized packet.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class CalendarEditorPacket
    {
        public bool IsSimpleCalendarPacket = false;

        [DataMember]
		public List<CalendarOutputPacket> CalendarOutputs { get; set; }
		[DataMember]
        public List<CalendarAppointmentPacket> Appointments { get; set; }
    }
}
