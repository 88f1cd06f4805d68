/*
 * Command packet carrying a single switch state as a plain int, which defaults to 0.
 */
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class HeatingClimateCommandPacket : SydefenCommandPacket
    {
        [DataMember]
        public int SwitchState { get; set; }
    }
}
