namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// MAX-ACCESS of a MIB node.
    /// </summary>
    public enum SnmpAccess
    {
        ReadOnly,
        ReadWrite,
        NotAccessible
    }
}
