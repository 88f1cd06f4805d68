/*
 * Defines a serializable face recognition command: an action plus one untyped parameter, with the
 * ID set from the constructor.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.FaceRec
{
	[DataContractAttribute()]
	public class FaceRecCommandPacket : SydefenCommandPacket
	{

		[DataMemberAttribute()]
		public FaceRecCommandAction Action { get; set; }

		[DataMemberAttribute()]
		public object Parameter { get; set; }

		public FaceRecCommandPacket(PPCID ID) => this.ID = ID;
	}
}
