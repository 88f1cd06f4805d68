namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// SNMP protocol version of a manager, agent or trap: v1, v2c or v3 (user-based security).
    /// </summary>
    public enum SnmpVersion
    {
        Ver1,
        Ver2,
        Ver3,
        V1 = Ver1,
        V2C = Ver2,
        V3 = Ver3,
        V2 = Ver2
    }
}
