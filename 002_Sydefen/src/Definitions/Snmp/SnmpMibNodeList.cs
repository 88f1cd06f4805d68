using System.Collections.Generic;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The MIB nodes of a component, by the node's full name.
    /// </summary>
    public class SnmpMibNodeList : Dictionary<string, SnmpMibNode>
    {
    }
}
