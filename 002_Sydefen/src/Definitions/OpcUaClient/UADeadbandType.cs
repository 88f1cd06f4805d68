namespace Sydefen.Definitions.OpcUaClient
{
    /// <summary>
    /// How a monitored item filters changes: not at all, by an absolute or by a percent deadband.
    /// </summary>
    public enum UADeadbandType
    {
        None,
        Absolute,
        Percent
    }
}
