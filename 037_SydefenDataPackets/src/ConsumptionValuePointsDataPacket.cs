/*
 * Holds two maps from a string channel key to a list of ConsumptionValueDataPoint samples, one for
 * data points and one for trend values; both constructors simply pass through to the base
 * SydefenDataPacket.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class ConsumptionValuePointsDataPacket : SydefenDataPacket
    {
        public ConsumptionValuePointsDataPacket() : base()
        {

        }

        public ConsumptionValuePointsDataPacket(PPCID eisid) : base(eisid)
        {
        }
        
        [DataMember]
        public Dictionary<string, List<ConsumptionValueDataPoint>> ChannelsDataPoints { get; set; }

        [DataMember]
        public Dictionary<string, List<ConsumptionValueDataPoint>> ChannelTrend { get; set; }
    }
}
