namespace Sydefen.Definitions.SnmpAgent
{
    /// <summary>
    /// Fixed values of the SNMP agent and trap sender.
    /// </summary>
    public static class MiscValues
    {
        /// <summary>
        /// sysUpTime.0 (SNMPv2-MIB): the time since the agent started, sent with its traps.
        /// </summary>
        public const string OidSysUpTime = "1.3.6.1.2.1.1.3.0";
    }
}
