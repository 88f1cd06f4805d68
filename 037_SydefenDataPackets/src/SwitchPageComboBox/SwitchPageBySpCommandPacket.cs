/*
 * Defines a serializable command to switch pages, given a page name and a switch page type,
 * buildable with or without an ID.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.SwitchPageComboBox
{
	[DataContractAttribute()]
	public class SwitchPageBySpCommandPacket : SydefenCommandPacket
	{
		[DataMemberAttribute()]
		public string PageName { get; set; }

		[DataMemberAttribute()]
		public EnumSwitchPageType SwitchPageType { get; set; }

		public SwitchPageBySpCommandPacket() { }
		public SwitchPageBySpCommandPacket(PPCID ID) => this.ID = ID;
	}
}
