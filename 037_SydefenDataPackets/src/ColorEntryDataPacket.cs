/*
 * Holds one color entry as a base RGB triple, a luminosity byte and a resulting RGB triple, all
 * serialized. The three-argument constructor sets only the base color, while the seven-argument
 * one sets every value.
 */
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class ColorEntryDataPacket
    {
        public ColorEntryDataPacket()
        {
        }

        public ColorEntryDataPacket(byte byRed, byte byGreen, byte byBlue)
        {
            BaseRed = byRed;
            BaseGreen = byGreen;
            BaseBlue = byBlue;
            // Luminosity and the resulting channels start at zero, so an entry built from (255,
            // 128, 0) reports a resulting color of (0, 0, 0) until those values are set.
            Luminosity = (byte)0;

            ResultingRed = (byte)0;
            ResultingGreen = (byte)0;
            ResultingBlue = (byte)0;
        }

        public ColorEntryDataPacket(byte byRed, byte byGreen, byte byBlue, byte luminosity, byte resRed, byte resGreen, byte resBlue)
        {
            BaseRed = byRed;
            BaseGreen = byGreen;
            BaseBlue = byBlue;
            Luminosity = luminosity;

            ResultingRed = resRed;
            ResultingGreen = resGreen;
            ResultingBlue = resBlue;
        }

        [DataMember]
        public byte BaseRed { get; set; }

        [DataMember]
        public byte BaseGreen { get; set; }

        [DataMember]
        public byte BaseBlue { get; set; }

        [DataMember]
        public byte Luminosity { get; set; }

        [DataMember]
        public byte ResultingRed { get; set; }

        [DataMember]
        public byte ResultingGreen { get; set; }

        [DataMember]
        public byte ResultingBlue { get; set; }

        /// <summary>
        /// Only the base channels count: base (0, 0, 0) is Undefined even when Luminosity or the
        /// resulting channels are nonzero. Having no DataMember attribute, it is recomputed on each
        /// side rather than sent.
        /// </summary>
        public bool Undefined
        {
            get
            {
                return this.BaseRed == 0 && this.BaseGreen == 0 && this.BaseBlue == 0;
            }
        }
    }
}
