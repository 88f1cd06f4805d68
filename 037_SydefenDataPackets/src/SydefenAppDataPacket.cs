/*
 * Groups timestamped command packets and data packets into one serializable batch; both lists
 * start null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
	[DataContract]
	public class SydefenAppDataPacket
	{
		[DataMember]
		public List<SydefenAppCommandPacket> CommandPacketList { get; set; }

		[DataMember]
		public List<SydefenDataPacket> DataPacketList { get; set; }
	}
}
