/*
 * Declares a data-contract packet whose only serialized member is the string TestText.
 */
using System.Runtime.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class BACnetClientDisplayPacket
    {
        [DataMember]
        public string TestText { get; set; }

    }
}
