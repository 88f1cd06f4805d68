/*
 * Data contract describing a string parser output: its name, the DataPointValue to send, and a
 * reference string.
 */
using System.Runtime.Serialization;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.DataPackets
{
	[DataContract]
	public class SimpleStringParserOutputPacket
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public DataPointValue SendValue { get; set; }
		
		[DataMember]
		public string ReferenceValue { get; set; }

	}
}
