namespace Sydefen.Definitions.OpcDaClient
{
    /// <summary>
    /// Data types of an OPC DA item (the variant types of the server's values). The bit coded
    /// types (a byte, word or double word whose bits are sent one by one) are the unsigned
    /// types under the names the component and editor give them.
    /// </summary>
    public enum OpcDaNodeDataTypes
    {
        OpcbUnknown = 0,
        Unknown = 0,
        unknown = 0,
        OpcbInt16,
        OpcbInt32,
        OpcbFloat,
        OpcbDouble,
        OpcbBool,
        boolean = OpcbBool,
        OpcString,
        OpcbByte,
        Byte = OpcbByte,
        BIT01 = OpcbByte,
        BOOLEAN8BIT = OpcbByte,
        OpcbUInt16,
        word = OpcbUInt16,
        BIT02 = OpcbUInt16,
        BOOLEAN16BIT = OpcbUInt16,
        OpcbUInt32,
        doubleword = OpcbUInt32,
        BIT03 = OpcbUInt32,
        BOOLEAN32BIT = OpcbUInt32,
        OpcbLong,
        OpcbStrongString,
        OpcArray,
        VT_ARRAY_boolean = OpcArray,
        OpcByRef,
        VT_BYREF_boolean = OpcByRef,
        OpcbDescriptor
    }
}
