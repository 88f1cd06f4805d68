using System;
using System.Collections.Generic;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The MIB nodes of a component, by the node's ID as text, with the MIB modules they come from,
    /// the SNMP version and (for an agent) the identity of the module the nodes are exported as.
    /// </summary>
    [Serializable]
    public class SnmpMibNodeList : SharedPropertyCandidateDictionary<SnmpMibNode>
    {
        public MibModuleIdentity Identity { get; set; } = new MibModuleIdentity();

        /// <summary>
        /// The MIB modules the nodes come from: module name to the module's text.
        /// </summary>
        public Dictionary<string, string> Mibs { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// The SNMP version the nodes are read with.
        /// </summary>
        public SnmpVersion Version { get; set; }

        /// <summary>
        /// Names the editor must not give to a node (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
