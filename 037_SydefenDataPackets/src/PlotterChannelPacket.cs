/*
 * Describes one plotter channel for transfer: its SPID and ChannelID GUIDs, name, factor and unit,
 * and display flags. It also holds the channel type, the digital filter type, the min/max/average
 * option and MinDiffFactor.
 */
using System;
using Sydefen.Definitions.Filter;
using Sydefen.Definitions.Plotter;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class PlotterChannelPacket
    {
        [DataMember]
        public Guid SPID { get; set; }

        [DataMember]
        public Guid ChannelID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double Factor { get; set; }

        [DataMember]
        public string Unit { get; set; }

        [DataMember]
        public int CyclicMonitoring { get; set; }

        [DataMember]
        public bool ShowLabel { get; set; }

        [DataMember]
        public bool ShowCrosshairCursor { get; set; }

        [DataMember]
        public bool ChannelVisible { get; set; }

        [DataMember]
        public PlotterChannelType ChannelType { get; set; }

        [DataMember]
        public FilterType DigitalFilterType { get; set; }

        [DataMember]
        public bool ShowMinMaxAverage { get; set; }

        [DataMember]
        public double MinDiffFactor { get; set; }

        /// <summary>
        /// The color travels as a raw byte array; this packet fixes neither its length nor its byte
        /// order.
        /// </summary>
        [DataMember]
        public byte[] ChannelColor { get; set; }
    }
}
