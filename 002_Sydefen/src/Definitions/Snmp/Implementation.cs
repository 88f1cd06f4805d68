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
        SharpSnmp = SharpSnmpLib,
        // The components' names: the manager's asynchronous low-level implementation is Dart's,
        // its synchronous legacy one SharpSnmpLib's; the agent's NetSnmp is Dart's, Lextm is SharpSnmpLib.
        AsyncLowLevel = Dart,
        NonAsyncLegacy = SharpSnmpLib,
        NetSnmp = Dart,
        Lextm = SharpSnmpLib,
        // The trap sender's and receiver's: legacy is SharpSnmpLib, the other Dart's.
        Legacy = SharpSnmpLib,
        SharpSnmpCSharp = Dart,
        Pro = Dart
    }
}
