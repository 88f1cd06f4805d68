namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The value type of a MIB node as the manager reads it (SignedInteger32, UnsignedInteger32, ...)
    /// and as the agent serves it (INTEGER, COUNTER32, ...): the two names of a type are the same
    /// value. The agent serves a boolean as INTEGER 1/2 (TruthValue) and a float as text.
    /// </summary>
    public enum SnmpValueTypes
    {
        SignedInteger32,
        INTEGER = SignedInteger32,
        UnsignedInteger32,
        COUNTER32 = UnsignedInteger32,
        UnsignedInteger64,
        COUNTER64 = UnsignedInteger64,
        Boolean,
        BOOLEAN = Boolean,
        String,
        STRING = String,
        Float,
        FLOAT = Float,

        // The names of the Dart implementations and the trap agent: the same kinds, a date and
        // time (DateAndTime) and a node of unknown kind.
        Int = SignedInteger32,
        Integer = SignedInteger32,
        Uint = UnsignedInteger32,
        UInteger = UnsignedInteger32,
        Unsigned_Integer = UnsignedInteger32,
        Ulong = UnsignedInteger64,
        UInt64 = UnsignedInteger64,
        Unsigned_Integer64 = UnsignedInteger64,
        OctetString = String,
        Decimal = Float,
        DateAndTime = 100,
        Unknown
    }
}
