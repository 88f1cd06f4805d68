/*
 * Data packet that carries a list of nested list entries, starting as an empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
	[DataContract]
	public class NestedListTCDP : SydefenDataPacket
	{
		/// <summary>
		/// DataMember sits on the private field, so the contract member is named _NLPList. Renaming
		/// this field changes the name sent over the wire.
		/// </summary>
		[DataMember]
		private List<NestedListPacket> _NLPList = new List<NestedListPacket>();

        public NestedListTCDP() : base() { }
        public NestedListTCDP(PPCID eisid) : base(eisid) { }

		public List<NestedListPacket> NLPList
		{
			get { return	_NLPList; }
			set { _NLPList = value; }
		}
	}
}
