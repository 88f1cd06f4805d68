namespace Sydefen.Definitions.OpcDaClient
{
    /// <summary>
    /// How an OPC DA subscription filters changes: not at all, by a percent deadband, or only by
    /// its update rate (time based).
    /// </summary>
    public enum OpcDaDeadbandType
    {
        None,
        Percent,
        TimeBased
    }
}
