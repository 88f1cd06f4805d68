/*
 * Defines a serializable plotter data packet that copies channels: the channel list, the PPCID of
 * the source, and a list of plotter infos.
 */
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Plotter;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class PlotterCloneChannelTCDP : SydefenDataPacket
    {
        [DataMemberAttribute()]
        public PlotterChannelList Channels { get; set; }

        /// <summary>
        /// Set separately from ID. ID identifies this packet, while ClonedFromPPCID names the
        /// source of the channels.
        /// </summary>
        [DataMemberAttribute()]
        public PPCID ClonedFromPPCID { get; set; }

        [DataMemberAttribute()]
        public List<PlotterInfo> PlotterInfos { get; set; }

        public PlotterCloneChannelTCDP() { }
        public PlotterCloneChannelTCDP(PPCID ID)
        {
            this.ID = ID;
        }


    }
}
