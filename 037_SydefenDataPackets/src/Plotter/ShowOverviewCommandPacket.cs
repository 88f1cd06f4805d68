/*
 * Defines a serializable plotter command that carries one bShow flag for the overview, buildable
 * with or without an ID.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class ShowOverviewCommandPacket : SydefenCommandPacket
    {
        [DataMemberAttribute()]
        public bool bShow { get; set; }

        public ShowOverviewCommandPacket() { }

        public ShowOverviewCommandPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }
}
