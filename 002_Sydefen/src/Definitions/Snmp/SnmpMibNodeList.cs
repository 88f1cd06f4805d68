using System.Collections.Generic;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The MIB nodes of a component, by the node's full name.
    /// </summary>
    public class SnmpMibNodeList : Dictionary<string, SnmpMibNode>
    {
        /// <summary>
        /// The MIB modules the nodes come from: module name to the module's text.
        /// </summary>
        public Dictionary<string, string> Mibs { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// The SNMP version the nodes are read with.
        /// </summary>
        public SnmpVersion Version { get; set; }

        public bool Contains(string key)
        {
            return ContainsKey(key);
        }
    }
}
