/*
 * Data contract for a switch output, holding its name, the DataPointValue sent for on and the one
 * sent for off.
 */
using System.Runtime.Serialization;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.DataPackets
{
	/// <summary>
	/// Standard Schalter Datenpaket
	/// </summary>
	[DataContract]
	public class SlidingSwitchOutputPacket
    {
		[DataMember()]
		public string Name { get; set; }
		
		[DataMember()]
		public DataPointValue OnValue { get; set; }
		
		[DataMember()]
		public DataPointValue OffValue { get; set; }

    }
}
