namespace Sydefen.Definitions.OpcUaClient
{
    /// <summary>
    /// Built-in data types of an OPC UA variable, under the names the component and editor give
    /// them; Number is a value of any numeric type.
    /// </summary>
    public enum OpcUaNodeDataTypes
    {
        Other = 0,
        Boolean,
        Bool = Boolean,
        SByte,
        Byte,
        BYTE = Byte,
        Int16,
        UInt16,
        UINT16 = UInt16,
        Int32,
        UInt32,
        UINT32 = UInt32,
        Int64,
        UInt64,
        UINT64 = UInt64,
        Float,
        Double,
        String,
        DateTime,
        Decimal,
        Number,
        DataValue
    }
}
