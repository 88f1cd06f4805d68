namespace Sydefen.Definitions.TTN
{
    /// <summary>
    /// How a The Things Network channel's payload is read or written: as a plain value (text,
    /// number, boolean), as the decoded fields as JSON, as the raw payload only (bytes or Base64
    /// text with the message's device and application), or as a downlink.
    /// </summary>
    public enum CodingTypes
    {
        String,
        JSON,
        DecodedJson,
        PayloadFieldsJson,
        Bool,
        Int16,
        Int32,
        Int64,
        UInt32,
        UInt64,
        Float,
        Double,
        Base64Only,
        RawOnly,
        TTN_DOWNLINK
    }
}
