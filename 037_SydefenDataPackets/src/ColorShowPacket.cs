/*
 * Combines the currently shown color entry, the sequence data and a ColorShowMode into one
 * serializable packet.
 */
using System.Runtime.Serialization;
using Sydefen.Definitions.ColorShow;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class ColorShowPacket
    {
        [DataMember]
        public ColorEntryDataPacket CurrentShownColor { get; set; }

        [DataMember]
        public ColorShowDataPacket ColorShowData { get; set; }

        [DataMember]
        public ColorShowMode ColorMode { get; set; }
    }
}
