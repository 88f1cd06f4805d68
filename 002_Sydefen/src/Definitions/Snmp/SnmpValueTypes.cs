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
        Unknown,

        // The trap agent's names (its channels and their editor).
        TrueFalseValue = Boolean,
        boolean = Boolean,
        BOOL = Boolean,
        IntValue = SignedInteger32,
        INT32 = SignedInteger32,
        Integer32 = SignedInteger32,
        GaugeValue = UnsignedInteger32,
        UNSIGNED32 = UnsignedInteger32,
        Unsigned32 = UnsignedInteger32,
        CounterValue = UnsignedInteger64,
        UNSIGNED64 = UnsignedInteger64,
        RealValue = Float,
        DOUBLE = Float,
        TextReadWrite = String,
        UNDEFINED = Unknown,
        Undefined = Unknown,

        // The MIB agent's names of the kinds its channels take, and a node that lists properties.
        BasicBoolean = Boolean,
        BasicDouble = Float,
        BasicInt32 = SignedInteger32,
        BasicString = String,
        BasicUInt32 = UnsignedInteger32,
        BasicUInt64 = UnsignedInteger64,
        ListOfProperties = 200,
        // The trap receiver's names of 64-bit kinds.
        Integer64 = 201,
        Unsigned64 = UnsignedInteger64,
        // The MIB node editors' names, a node that only holds others (Container) and a module's
        // identity node.
        Bool = Boolean,
        Double = Float,
        Int32 = SignedInteger32,
        UInt32 = UnsignedInteger32,
        Uint32 = UnsignedInteger32,
        Uint64 = UnsignedInteger64,
        Int64 = Integer64,
        Container = 202,
        ModuleIdentity = 203
    }
}
