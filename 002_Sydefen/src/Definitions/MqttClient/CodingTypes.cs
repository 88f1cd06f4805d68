namespace Sydefen.Definitions.MqttClient
{
    /// <summary>
    /// How an MQTT channel's value is coded in the payload: as text (JSON numbers and strings,
    /// UTF-8 text), as binary in the machine's byte order, or as a The Things Network downlink.
    /// </summary>
    public enum CodingTypes
    {
        STringUTF8,
        StringJSON,
        BooleanString,
        BooleanBinary,
        ByteArray,
        ByteJSON,
        ByteBinary,
        IntJSON,
        IntBinary,
        UIntJSON,
        UIntBinary,
        LongJSON,
        LongBinary,
        ULongJSON,
        ULongBinary,
        FloatJSON,
        FloatBinary,
        DoubleJSON,
        DoubleBinary,
        TheThingsNetworkDownlinkJson
    }
}
