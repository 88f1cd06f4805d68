using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OpcUaClient
{
    /// <summary>
    /// The variables of the OPC UA client component, by their ID as text.
    /// </summary>
    [Serializable]
    public class OpcUaClientNodeList : SharedPropertyCandidateDictionary<OpcUaClientNode>, ICloneable
    {
        /// <summary>
        /// Names the editor must not give to a variable (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// The server the nodes are on, so that the list's editor can browse it.
        /// </summary>
        public ServerConnection ServerEndpoint { get; set; } = new ServerConnection();

        /// <summary>
        /// A copy of the list with copies of its nodes, names and server.
        /// </summary>
        public object Clone()
        {
            OpcUaClientNodeList clone = new OpcUaClientNodeList();
            foreach (string key in Keys)
            {
                clone.Add(key, (OpcUaClientNode)this[key].Clone());
            }
            clone.UnallowedNames.AddRange(UnallowedNames);
            clone.ServerEndpoint = ServerEndpoint == null ? null : (ServerConnection)ServerEndpoint.Clone();
            return clone;
        }
    }
}
