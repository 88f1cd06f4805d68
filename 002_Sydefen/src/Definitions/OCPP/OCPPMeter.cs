using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// An energy meter of the OCPP component (a shared property candidate under its name): its
    /// current reading, the reading at the start of the period and the last period's consumption
    /// (kWh, kept at run time), and whether it is written to the log.
    /// </summary>
    [Serializable]
    public class OCPPMeter : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public bool IncludeInLog { get; set; } = true;

        [XmlIgnore]
        public double CurrentMeterValue { get; set; } = -1;

        [XmlIgnore]
        public double LastPeriodMeterValue { get; set; }

        [XmlIgnore]
        public double LastPeriodConsumption { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            OCPPMeter other = (OCPPMeter)isc;
            Name = other.Name;
            ID = other.ID;
            IncludeInLog = other.IncludeInLog;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
