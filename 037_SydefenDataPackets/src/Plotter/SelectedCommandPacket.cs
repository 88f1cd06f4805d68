/*
 * Defines a serializable plotter command that marks one channel, given by Guid, as selected or not
 * selected through bSelected.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class SelectedCommandPacket : SydefenCommandPacket
    {
        [DataMemberAttribute()]
        public bool bSelected { get; set; }

        [DataMemberAttribute()]
        public System.Guid ChannelID { get; set; }

        public SelectedCommandPacket() { }

        public SelectedCommandPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }


}
