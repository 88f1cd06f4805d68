using Sydefen.Definitions.IDs;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
	/// <summary>
	/// Datenpaket zur Übertragung zwischen VoiceOverIP-Editor und der aktuell geladenen VoiceOverIP-Seite
	/// </summary>
	[Serializable]
    [DataContract]
	public class VoiceOverIPTCDP : SydefenDataPacket
	{
        public VoiceOverIPTCDP() : base() { }
        public VoiceOverIPTCDP(PPCID eisid) : base(eisid) { }

		/// <summary>
		/// Preset to an empty list so a packet built in code is never null here; a setter call can
		/// still store null.
		/// </summary>
		VoIPDef.VoIPAddressEntryListTC _EntryList = new VoIPDef.VoIPAddressEntryListTC();
		/// <summary>
		/// Liste der angezeigten Telekommunikationspartner
		/// </summary>
		[DataMember]
		public VoIPDef.VoIPAddressEntryListTC EntryList
		{
			get { return _EntryList; }
			set { _EntryList = value; }
		}
	}
}
