/*
 * State of a color sequence: the entries, a per-color period, active and loop switches and the
 * current position; CurrentColorIndex is a byte, so it spans 0 to 255.
 */
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class ColorShowDataPacket
    {
        [DataMember]
        public ColorEntryDataPacket[] ColorSequence { get; set; }

        [DataMember]
        public int SequenceColorPeriod { get; set; }

        [DataMember]
        public bool SequenceActive { get; set; }

        [DataMember]
        public bool Loop { get; set; }

        [DataMember]
        public byte CurrentColorIndex { get; set; }
    }
}
