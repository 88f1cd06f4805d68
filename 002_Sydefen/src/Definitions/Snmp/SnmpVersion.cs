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
        V2 = Ver2,
        One = Ver1,
        Two = Ver2,
        Three = Ver3,
        ONE = Ver1,
        TWO = Ver2,
        THREE = Ver3,
        v1 = Ver1,
        v2 = Ver2,
        v3 = Ver3,
        V2c = Ver2
    }
}
