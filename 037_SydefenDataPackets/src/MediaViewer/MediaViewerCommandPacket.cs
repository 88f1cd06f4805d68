/*
 * Defines a serializable media viewer command: an action plus a string parameter, with the ID set
 * from the constructor.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.MediaViewer
{
	[DataContractAttribute()]
	public class MediaViewerCommandPacket : SydefenCommandPacket
	{

		[DataMemberAttribute()]
		public MediaViewerAction Action { get; set; }

		[DataMemberAttribute()]
		public string parameter { get; set; }

		public MediaViewerCommandPacket(PPCID ID) => this.ID = ID;

	}
}
