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

        /// <summary>
        /// The item's path on the server (the XML-DA ItemPath), where the server needs one.
        /// </summary>
        public string NodePath { get; set; } = string.Empty;

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            base.CopyFrom(isc);
            OpcDaXmlClientNode other = (OpcDaXmlClientNode)isc;
            DataType = other.DataType;
            MaxSamplingInterval = other.MaxSamplingInterval;
            DeadbandType = other.DeadbandType;
            DeadbandValue = other.DeadbandValue;
            NodePath = other.NodePath;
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
