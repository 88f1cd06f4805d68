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
        TTN_DOWNLINK,

        // The names of the editor's channel form: the same kinds (the component sends and reads
        // Int16 as one byte; the up-stream message with its metadata is the JSON kind).
        [System.Xml.Serialization.XmlIgnore] Boolean = Bool,
        [System.Xml.Serialization.XmlIgnore] Single = Float,
        [System.Xml.Serialization.XmlIgnore] Byte = Int16,
        [System.Xml.Serialization.XmlIgnore] TTN_UPSTREAM = JSON,
        [System.Xml.Serialization.XmlIgnore] TTN_DOWNSTREAM = TTN_DOWNLINK
    }
}
