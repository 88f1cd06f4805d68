namespace Sydefen.Definitions.MqttClient
{
    /// <summary>
    /// How an MQTT client channel's value is coded in the payload: as text (X_String) or as the
    /// bytes of the .NET type (X_BitConverter), as JSON, plain text, raw bytes, or a LoRaWAN message
    /// of The Things Network or ChirpStack. The editor, the encoder, the decoder and the imports
    /// name the same coding differently; those names are extra names of one value.
    /// </summary>
    public enum CodingTypes
    {
        String = 0,
        STringUTF8 = String,
        UTF8 = String,
        FriendlyText = String,
        JsonString = String,
        PLAIN = String,
        Text = String,

        JSON = 1,
        StringJSON = JSON,

        Boolean_String = 2,
        Bool_String = Boolean_String,
        BooleanString = Boolean_String,
        OnOffToBoolean = Boolean_String,
        JsonBool = Boolean_String,

        Boolean_BitConverter = 3,
        Bool_BitConverter = Boolean_BitConverter,
        BooleanBinary = Boolean_BitConverter,
        BinaryBoolean = Boolean_BitConverter,

        Single_String = 4,
        FloatJSON = Single_String,
        Float = Single_String,
        JsonDecimal = Single_String,

        Single_BitConverter = 5,
        FloatBinary = Single_BitConverter,
        BinaryFloat = Single_BitConverter,

        Double_String = 6,
        DoubleJSON = Double_String,
        Doublefloat = Double_String,
        JsonNumber = Double_String,

        Double_BitConverter = 7,
        DoubleBinary = Double_BitConverter,
        BinaryDoublefloat = Double_BitConverter,

        Byte_String = 8,
        ByteJSON = Byte_String,
        Byte = Byte_String,
        JsonByte = Byte_String,

        Byte_BitConverter = 9,
        ByteBinary = Byte_BitConverter,
        BinaryByte = Byte_BitConverter,

        Int32_String = 10,
        IntJSON = Int32_String,
        Int = Int32_String,
        JsonInteger = Int32_String,
        DeciStringInt = Int32_String,

        Int32_BitConverter = 11,
        IntBinary = Int32_BitConverter,
        BinaryInt = Int32_BitConverter,

        Int64_String = 12,
        LongJSON = Int64_String,
        Long = Int64_String,
        Json64 = Int64_String,

        Int64_BitConverter = 13,
        LongBinary = Int64_BitConverter,
        BinaryLong = Int64_BitConverter,

        UInt32_String = 14,
        UIntJSON = UInt32_String,
        UInt = UInt32_String,
        JsonUnsigned = UInt32_String,

        UInt32_BitConverter = 15,
        UIntBinary = UInt32_BitConverter,
        BinaryUInt = UInt32_BitConverter,

        UInt64_String = 16,
        ULongJSON = UInt64_String,
        ULong = UInt64_String,

        UInt64_BitConverter = 17,
        ULongBinary = UInt64_BitConverter,
        BinaryULong = UInt64_BitConverter,

        ByteArray = 18,
        BinaryToByteArrayBoolean = ByteArray,

        /// <summary>
        /// An uplink message of The Things Network (JSON).
        /// </summary>
        TTN_Upstream = 19,
        TheThingsNetworkV3 = TTN_Upstream,
        Message_LoRaWAN_TTN = TTN_Upstream,
        Ttn = TTN_Upstream,
        TTN = TTN_Upstream,

        /// <summary>
        /// A downlink message to The Things Network (JSON).
        /// </summary>
        TTN_Downstream = 20,
        TheThingsNetworkDownlinkJson = TTN_Downstream,

        /// <summary>
        /// An uplink message of ChirpStack (v3, JSON with the payload as hex).
        /// </summary>
        ChirpstackV3 = 21,
        LORA_HEX_CHIRPSTACK = ChirpstackV3,

        /// <summary>
        /// The payload as it is, without decoding.
        /// </summary>
        Raw = 22,

        Undefined = 23,
        CodingNotSet = Undefined,

        Mapping = 24,

        /// <summary>
        /// A value at a JSON path of the payload.
        /// </summary>
        JsonPath = 25,

        TwoByteFloat = 26,

        EAE_Wirkleistung = 27
    }
}
