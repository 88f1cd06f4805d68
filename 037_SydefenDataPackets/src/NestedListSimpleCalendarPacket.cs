/*
 * Nested list packet for a simple calendar, keeping an appointment and the last received
 * CalendarToEditorData next to the CalendarEditorTCDP payload. Only Data is marked DataMember, so
 * under the data contract the other two properties are not serialized.
 */
using System.Runtime.Serialization;

using Sydefen.Definitions.Calendar;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class NestedListSimpleCalendarPacket : NestedListPacket
    {
    	CalendarAppointment _SimpleCalendarAppointment;
    	/// <summary>
    	/// Starts as a new instance so the property returns an object before anything is assigned.
    	/// </summary>
    	CalendarToEditorData _LastReceivedCalendarToEditorData = new CalendarToEditorData();
    	
        public NestedListSimpleCalendarPacket()
        {
        }

        public NestedListSimpleCalendarPacket(int eisid) : base(eisid)
        {

        }

        public CalendarToEditorData LastReceivedCalendarToEditorData
        {
        	get { return _LastReceivedCalendarToEditorData; }
        	set { _LastReceivedCalendarToEditorData = value; }
        }
        
        public CalendarAppointment SimpleCalendarAppointment
        {
        	get { return _SimpleCalendarAppointment; }
        	set { _SimpleCalendarAppointment = value; }
        }
        
		CalendarEditorTCDP _Data = new CalendarEditorTCDP();
        [DataMember]
        public CalendarEditorTCDP Data
        {
            get { return _Data; }
            set { _Data = value; }
        }
        
        /// <summary>
        /// Builds a new packet with this packet's NestedListId and Data, taking the appointment and
        /// last received editor data from the argument.
        /// </summary>
        public NestedListSimpleCalendarPacket CopyFrom(NestedListSimpleCalendarPacket packet)
        {
            NestedListSimpleCalendarPacket newpacket = new NestedListSimpleCalendarPacket(NestedListId);
            newpacket.SimpleCalendarAppointment = packet.SimpleCalendarAppointment;
            newpacket.LastReceivedCalendarToEditorData = packet.LastReceivedCalendarToEditorData;
            newpacket.Data = Data;
            return newpacket;
       }
    }
}
