using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.OpcUaClient;

namespace Sydefen.Definitions.OPC
{
    /// <summary>
    /// A node (item) of an OPC server that an OPC client component reads or writes: its ID in the
    /// component's list, its node ID on the server, the direction of its value, the subscription
    /// handle the client got for it (-1 for none) and the last value received.
    /// </summary>
    [Serializable]
    public abstract class OpcNode : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public string NodeIdString { get; set; } = string.Empty;

        public OpcNodeDataDirection DataDirection { get; set; } = OpcNodeDataDirection.Read;

        /// <summary>
        /// Values of a byte, word or double word node go out bit by bit (Name.Value&lt;bit&gt;).
        /// </summary>
        public bool BitCoding { get; set; }

        [XmlIgnore]
        public int Handle { get; set; } = -1;

        [XmlIgnore]
        public object Value { get; set; }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        /// <summary>
        /// Copies what every node has; the node classes add their own settings.
        /// </summary>
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            OpcNode other = (OpcNode)isc;
            Name = other.Name;
            ID = other.ID;
            NodeIdString = other.NodeIdString;
            DataDirection = other.DataDirection;
            BitCoding = other.BitCoding;
        }

        /// <summary>
        /// A node read from the server sends its value; a write-only node sends none.
        /// </summary>
        public override Type GetTypeSending()
        {
            return DataDirection == OpcNodeDataDirection.Write ? null : typeof(object);
        }

        /// <summary>
        /// A node written to the server takes any value; a read-only node takes none.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return DataDirection == OpcNodeDataDirection.Read ? null : new Type[] { typeof(object) };
        }
    }
}
