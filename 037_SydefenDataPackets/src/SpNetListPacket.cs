/*
 * Defines a serializable data packet that carries a list of SubscripedNet entries. The list stays
 * null until it is assigned.
 */
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Plotter;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
	[DataContract()]
	public class SpNetListPacket : SydefenDataPacket
	{
		[DataMember()]
		public List<SubscripedNet> SubscripedNets { get; set; }

		public SpNetListPacket() { }
		public SpNetListPacket(PPCID ID) : base(ID) { }
	}
}
