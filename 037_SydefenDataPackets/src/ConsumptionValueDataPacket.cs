/*
 * Data packet carrying a timestamp, a list of consumption channels and a list of group colors,
 * with both a parameterless constructor and a PPCID constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class ConsumptionValueDataPacket: SydefenDataPacket, ICloneable
    {
        public ConsumptionValueDataPacket() : base()
        {

        }

        public ConsumptionValueDataPacket(PPCID eisid) : base(eisid)
        {
        }

        [DataMember]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        public List<ConsumptionValueChannel> Channels { get; set; }

        [DataMember]
        public List<Definitions.ConsumptionValueStorage.GroupChannelColor> GroupColors { get; set; }

        /// <summary>
        /// The copy takes only ID and TimeStamp. Channels is set to null explicitly and GroupColors
        /// keeps its default, so the returned packet holds no channel or color data.
        /// </summary>
        public object Clone()
        {
            ConsumptionValueDataPacket pkg = new ConsumptionValueDataPacket()
            {
                ID = ID,
                TimeStamp =  TimeStamp,
                Channels = null
            };

            return pkg;
        }
    }
}
