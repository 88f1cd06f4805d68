/*
 * Wraps one ColorShowPacket as a data packet's payload. Data starts as a new instance, so a
 * freshly constructed packet always has one.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
	[Serializable]
	[DataContract]
	public class ColorShowTCDP : SydefenDataPacket
	{
        public ColorShowTCDP() : base() { }
        public ColorShowTCDP(PPCID eisid) : base(eisid) { }

		ColorShowPacket _Data = new ColorShowPacket();
		[DataMember]
		public ColorShowPacket Data
		{
			get { return _Data; }
			set { _Data = value; }
		}
	}
}
