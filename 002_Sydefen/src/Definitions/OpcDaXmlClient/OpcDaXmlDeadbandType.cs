namespace Sydefen.Definitions.OpcDaXmlClient
{
    /// <summary>
    /// How an OPC XML-DA subscription filters changes: not at all or by a percent deadband.
    /// </summary>
    public enum OpcDaXmlDeadbandType
    {
        None,
        Percent
    }
}
