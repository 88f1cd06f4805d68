namespace Sydefen.Definitions.OpcDaXmlClient
{
    /// <summary>
    /// Data types of an OPC XML-DA item (the XML schema types of its values), under the names the
    /// component and editor give them; BYTE, WORD and DWORD may be bit coded.
    /// </summary>
    public enum OpcDaXmlNodeDataTypes
    {
        Unknown = 0,
        OPC_NODE_DATA_TYPE_UNKNOWN = 0,
        BOOLEAN,
        Boolean = BOOLEAN,
        SByte,
        BYTE,
        Byte = BYTE,
        XSD_UNSIGNEDBYTE = BYTE,
        SHORT,
        Short = SHORT,
        Int16 = SHORT,
        WORD,
        XSD_INT,
        Int = XSD_INT,
        Int32 = XSD_INT,
        DWORD,
        LONG,
        Long = LONG,
        XSD_LONG = LONG,
        Int64 = LONG,
        FLOAT,
        DOUBLE,
        STRING
    }
}
