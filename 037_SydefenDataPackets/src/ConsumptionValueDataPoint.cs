/*
 * One timestamped consumption sample with amount and cost as nullable doubles, so a missing value
 * (null) stays distinct from a measured zero; the three-argument constructor sets all members.
 */
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class ConsumptionValueDataPoint
    {
        [DataMember]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        public double? AmountValue { get; set; }

        [DataMember]
        public double? CostValue { get; set; }

        public ConsumptionValueDataPoint()
        {

        }

        public ConsumptionValueDataPoint(DateTime TimeStamp, double? AmountValue, double? CostValue)
        {
            this.TimeStamp = TimeStamp;
            this.AmountValue = AmountValue;
            this.CostValue = CostValue;
        }
    }
}
