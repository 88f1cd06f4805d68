/*
 * Serializable description of one calendar output: Guid id, name, WPF Color and selected users,
 * plus whether its appointments are shown, which starts true for new instances.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.ConsumptionValueStorage;
using System.Windows.Media;

namespace Sydefen.DataPackets
{
	[DataContract]
	public class CalendarOutputPacket
    {
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public string Name { get; set; }

        [DataMember]
        public bool AppointmentsVisible { get; set; } = true;

        [DataMember]
		public SelectedUserList SelectedUsers { get; set; }

        [DataMember]
        public Color Color { get; set; }
    }
}
