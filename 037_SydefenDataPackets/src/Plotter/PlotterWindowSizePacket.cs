/*
 * Defines two serializable plotter data packets: one with a window size, and one that sets a
 * channel, given by Guid, visible or hidden.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class PlotterWindowSizePacket : SydefenDataPacket
    {
        [DataMemberAttribute()]
        public int WindowSize { get; set; }

        public PlotterWindowSizePacket(PPCID ID) : base(ID) { }

        public PlotterWindowSizePacket() { }
    }

    /// <summary>
    /// Same shape as the packet above, with a Guid channel ID and a visibility flag in place of the
    /// window size.
    /// </summary>
    [DataContractAttribute()]
    public class PlotterChannelVisiblePacket : SydefenDataPacket
    {
        [DataMemberAttribute()]
        public System.Guid ChannelID { get; set; }

        [DataMemberAttribute()]
        public bool IsVisible { get; set; }

        public PlotterChannelVisiblePacket(PPCID ID) : base(ID) { }

        public PlotterChannelVisiblePacket() { }
    }
}
