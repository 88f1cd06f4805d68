/*
 * Describes a plotter query as a serializable object: a time span from dtFrom to dtTo, an export
 * flag and the channel IDs. It does not derive from the Sydefen packet base classes, so it has no
 * ID.
 */
using Sydefen.Definitions.IDs;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{

   

    [DataContractAttribute()]
    public class PlotterClientQueryDataPacket
    {



        [DataMemberAttribute()]
        public DateTime dtFrom { get; set; }

        [DataMemberAttribute()]
        public DateTime dtTo { get; set; }

        [DataMemberAttribute()]
        public bool bExport { get; set; }

        /// <summary>
        /// Stays null until a caller assigns it. The parameterless constructor does not create a
        /// list.
        /// </summary>
        [DataMemberAttribute()]
        public List<String> ChannelIds { get; set; }

        public PlotterClientQueryDataPacket() {}



    }
}
