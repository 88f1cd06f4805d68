using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.Filter;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// A curve of the plotter: the shared property it records and how it is drawn.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PlotterChannel
    {
        /// <summary>
        /// The shared property whose values the curve shows.
        /// </summary>
        [DataMember]
        public SharedPropertyID SPID { get; set; }

        [DataMember]
        public Guid ChannelID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double Factor { get; set; }

        [DataMember]
        public string Unit { get; set; }

        /// <summary>
        /// Seconds between two recorded values; 0 records each received value.
        /// </summary>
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

        /// <summary>
        /// Smallest change against the last recorded value that is recorded.
        /// </summary>
        [DataMember]
        public double MinDiffFactor { get; set; }

        [DataMember]
        public System.Windows.Media.Color ChannelColor { get; set; }
    }
}
