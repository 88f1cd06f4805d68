namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The full name of a MIB node: the names of its parents from the root down and its own,
    /// joined by dots.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetFullQuallifiedName(string name, int parentId, SnmpMibNodeList nodes)
        {
            string fqn = name;
            // A broken chain (a parent that refers back to a child) ends after one pass over the list.
            for (int depth = 0; parentId >= 0 && depth <= nodes.Count; depth++)
            {
                SnmpMibNode parent;
                if (!nodes.TryGetValue(parentId.ToString(), out parent))
                {
                    break;
                }
                fqn = parent.Name + "." + fqn;
                parentId = parent.ParentId;
            }
            return fqn;
        }
    }
}
