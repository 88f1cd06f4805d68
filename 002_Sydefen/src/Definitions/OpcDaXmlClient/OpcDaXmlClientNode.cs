using System;
using Sydefen.Definitions.OPC;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OpcDaXmlClient
{
    /// <summary>
    /// An item of an OPC XML-DA server: its data type and how its subscription is filtered (update
    /// rate in ms, deadband).
    /// </summary>
    [Serializable]
    public class OpcDaXmlClientNode : OpcNode, ICloneable
    {
        public OpcDaXmlNodeDataTypes DataType { get; set; } = OpcDaXmlNodeDataTypes.Unknown;

        public int MaxSamplingInterval { get; set; } = 1000;

        public OpcDaXmlDeadbandType DeadbandType { get; set; } = OpcDaXmlDeadbandType.None;

        public double DeadbandValue { get; set; }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            base.CopyFrom(isc);
            OpcDaXmlClientNode other = (OpcDaXmlClientNode)isc;
            DataType = other.DataType;
            MaxSamplingInterval = other.MaxSamplingInterval;
            DeadbandType = other.DeadbandType;
            DeadbandValue = other.DeadbandValue;
        }

        public object Clone()
        {
            OpcDaXmlClientNode clone = new OpcDaXmlClientNode();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            clone.SetInUse(GetInUse());
            return clone;
        }
    }
}
