namespace Sydefen.Definitions.SnmpTrapReceiver
{
    /// <summary>
    /// How a trap receiver channel picks its traps: a v1 trap by its generic or specific trap number,
    /// or a v2c/v3 trap by its trap OID.
    /// </summary>
    public enum TrapTypes
    {
        Generic,
        Specific,
        OID,
        // the names the MIB import gives them
        V1Standard = Generic,
        V1Specific = Specific,
        V2V3Notification = OID
    }
}
