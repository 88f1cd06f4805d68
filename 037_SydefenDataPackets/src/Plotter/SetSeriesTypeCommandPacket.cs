/*
 * Defines a serializable plotter command that sets a series type, given as an int, either for the
 * channel given by Guid or for the whole plot.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class SetSeriesTypeCommandPacket : SydefenCommandPacket
    {
        /// <summary>
        /// Chooses whether ChannelID applies. When it is false, a receiver can ignore the Guid.
        /// </summary>
        [DataMemberAttribute()]
        public bool IsChannel { get; set; }

        [DataMemberAttribute()]
        public int SeriesTypeNumber { get; set; }

        [DataMemberAttribute()]
        public System.Guid ChannelID { get; set; }

        public SetSeriesTypeCommandPacket() { }

        public SetSeriesTypeCommandPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }
}
