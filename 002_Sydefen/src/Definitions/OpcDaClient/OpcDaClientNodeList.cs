using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OpcDaClient
{
    /// <summary>
    /// The items of the OPC DA client component, by their ID as text.
    /// </summary>
    [Serializable]
    public class OpcDaClientNodeList : SharedPropertyCandidateDictionary<OpcDaClientNode>
    {
        /// <summary>
        /// Names the editor must not give to a node (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// The server the nodes are on, so that the list's editor can browse it.
        /// </summary>
        public ServerConnection ServerConnection { get; set; } = new ServerConnection();
    }
}
