namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The SNMP library a component uses: Dart's PowerSNMP or SharpSnmpLib (also written
    /// SharpSnmp).
    /// </summary>
    public enum Implementation
    {
        Dart,
        SharpSnmpLib,
        SharpSnmp = SharpSnmpLib
    }
}
