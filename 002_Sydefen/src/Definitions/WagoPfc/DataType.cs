namespace Sydefen.Definitions.WagoPfc
{
    /// <summary>
    /// The data type of a WAGO PFC channel: the IEC 61131-3 names the channel list editor imports
    /// (BOOL, BYTE, SINT, ..., STRING) and the names the component converts values by.
    /// </summary>
    public enum DataType
    {
        Unknown,
        Bit,
        Bool,
        Byte,
        Char,
        SInt,
        USInt,
        Int8,
        UInt8,
        Word,
        Int,
        UInt,
        Int16,
        UInt16,
        DptInt16,
        DptUInt16,
        DWord,
        DInt,
        UDInt,
        Int32,
        Uint32,
        DPT_Value_1_UCount,
        QWord,
        UInt64,
        Real,
        LReal,
        String,
        String63
    }
}
