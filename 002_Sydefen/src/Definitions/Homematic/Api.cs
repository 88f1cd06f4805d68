namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// Which interface of the central unit the Homematic component talks to: the XML-API add-on
    /// (Xml), the XML-RPC interfaces of the radio and wired devices (XmlRpc), the JSON-RPC
    /// interface (JsonRpc) or the cloud.
    /// </summary>
    public enum Api
    {
        Xml,
        XmlRpc,
        JsonRpc,
        Cloud
    }
}
