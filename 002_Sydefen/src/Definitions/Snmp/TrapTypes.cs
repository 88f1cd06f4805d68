namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The traps a trap sender sends: the generic traps, the enterprise-specific trap with the
    /// project information, and the alert (heartbeat) trap.
    /// </summary>
    public enum TrapTypes
    {
        ColdStart,
        WarmStart,
        LinkDown,
        LinkUp,
        AuthenticationFailure,
        EnterpriseSpecific,
        alert,
        /// <summary>The Sydefen information trap (version, solution, project) of the Dart trap sender.</summary>
        SydefenInfo
    }
}
