namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// How a broker channel's value is coded in the payload: as text (X_String) or as the bytes of
    /// the .NET type (X_BitConverter), as JSON, plain text or raw bytes. The editor, the encoder and
    /// the decoder of the component name the same coding differently; those names are extra names
    /// of one value.
    /// </summary>
    public enum CodingTypes
    {
        JSON = 0,
        Json = JSON,
        Automatic = JSON,

        String = 1,

        Bool_String = 2,
        BoolString = Bool_String,
        Bool = Bool_String,
        Boolean_String = Bool_String,

        Bool_BitConverter = 3,
        BoolRaw = Bool_BitConverter,
        BoolBin = Bool_BitConverter,
        Boolean_BitConverter = Bool_BitConverter,

        Single_String = 4,
        DecimalString = Single_String,
        Float = Single_String,

        Single_BitConverter = 5,
        SingleBigEndian = Single_BitConverter,
        FloatBin = Single_BitConverter,

        Double_String = 6,
        DoubleString = Double_String,
        Double = Double_String,

        Double_BitConverter = 7,
        DoubleBigEndian = Double_BitConverter,
        DoubleBin = Double_BitConverter,

        Byte_String = 8,
        Int8Byte = Byte_String,
        Byte = Byte_String,

        Byte_BitConverter = 9,
        Int8Short = Byte_BitConverter,
        ByteBin = Byte_BitConverter,

        Int32_String = 10,
        Int32String = Int32_String,
        Int = Int32_String,

        Int32_BitConverter = 11,
        Int32BigEndian = Int32_BitConverter,
        IntBin = Int32_BitConverter,

        Int64_String = 12,
        Int64String = Int64_String,
        Long = Int64_String,

        Int64_BitConverter = 13,
        Int64BigEndian = Int64_BitConverter,
        LongBin = Int64_BitConverter,

        UInt32_String = 14,
        UInt32String = UInt32_String,
        UInt = UInt32_String,

        UInt32_BitConverter = 15,
        UInt32BigEndian = UInt32_BitConverter,
        UIntBin = UInt32_BitConverter,

        UInt64_String = 16,
        UInt64String = UInt64_String,
        ULong = UInt64_String,

        UInt64_BitConverter = 17,
        UInt64BigEndian = UInt64_BitConverter,
        ULongBin = UInt64_BitConverter,

        ByteArray = 18,

        /// <summary>
        /// Text in UTF-8, one line a value.
        /// </summary>
        StringUtf8 = 19,
        StringList = StringUtf8
    }
}
