/*
 * Command packet carrying a chart type, a start-to-finish date range and a list of channel ids as
 * strings, the same type as ConsumptionValueChannel.ID; the constructor stores the PPCID in the
 * inherited ID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.ConsumptionValue;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class ConsumptionValueCommandPacket : SydefenCommandPacket
    {
        public ConsumptionValueCommandPacket(PPCID eisid)
        {
            ID = eisid;
        }

		[DataMember]
        public ConsumptionValueChartType ChartType { get; set; }

        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public DateTime FinishDate { get; set; }

        [DataMember]
        public List<string> Channels { get; set; }

    }
}
