/*
 * Defines a serializable lookup editor command packet: an action plus one untyped parameter,
 * buildable with or without an ID.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.LookupEditor
{
	[DataContractAttribute()]
	public class LookupEditorCommandPacket : SydefenCommandPacket
	{
		[DataMemberAttribute()]
		public LookUpEditorAction Action { get; set; }

		[DataMemberAttribute()]
		public object Parameter { get; set; }

		public LookupEditorCommandPacket() { }
		public LookupEditorCommandPacket(PPCID ID) => this.ID = ID;
	}
}
