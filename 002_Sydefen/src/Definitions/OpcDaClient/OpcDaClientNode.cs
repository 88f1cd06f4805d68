using System;
using Sydefen.Definitions.OPC;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OpcDaClient
{
    /// <summary>
    /// An item of an OPC DA server: its data type and how its subscription is filtered (update
    /// rate in ms, deadband).
    /// </summary>
    [Serializable]
    public class OpcDaClientNode : OpcNode, ICloneable
    {
        public OpcDaNodeDataTypes DataType { get; set; } = OpcDaNodeDataTypes.OpcbUnknown;

        public int MaxSamplingInterval { get; set; } = 1000;

        public OpcDaDeadbandType DeadbandType { get; set; } = OpcDaDeadbandType.TimeBased;

        public double DeadbandValue { get; set; }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            base.CopyFrom(isc);
            OpcDaClientNode other = (OpcDaClientNode)isc;
            DataType = other.DataType;
            MaxSamplingInterval = other.MaxSamplingInterval;
            DeadbandType = other.DeadbandType;
            DeadbandValue = other.DeadbandValue;
        }

        public object Clone()
        {
            OpcDaClientNode clone = new OpcDaClientNode();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            clone.SetInUse(GetInUse());
            return clone;
        }
    }
}
