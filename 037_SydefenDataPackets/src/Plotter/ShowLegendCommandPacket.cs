/*
 * Defines two plotter commands that each carry a bShow flag: one for the legend and one for the
 * menu.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class ShowLegendCommandPacket : SydefenCommandPacket
    {
        [DataMemberAttribute()]
        public bool bShow { get; set; }

        public ShowLegendCommandPacket() { }

        public ShowLegendCommandPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }

    /// <summary>
    /// Same shape as ShowLegendCommandPacket, a single bShow flag with an optional ID.
    /// </summary>
    public class ShowMenuCommandPacket : SydefenCommandPacket
    {
        [DataMemberAttribute()]
        public bool bShow { get; set; }

        public ShowMenuCommandPacket() { }

        public ShowMenuCommandPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }

}
