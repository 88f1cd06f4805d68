using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OpcDaXmlClient
{
    /// <summary>
    /// The items of the OPC XML-DA client component, by their ID as text.
    /// </summary>
    [Serializable]
    public class OpcDaXmlClientNodeList : SharedPropertyCandidateDictionary<OpcDaXmlClientNode>
    {
        /// <summary>
        /// Names the editor must not give to a node (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// The server the nodes are on, so that the list's editor can browse it.
        /// </summary>
        public OpcDaXmlServerConnection ServerConnection { get; set; } = new OpcDaXmlServerConnection();
    }
}
