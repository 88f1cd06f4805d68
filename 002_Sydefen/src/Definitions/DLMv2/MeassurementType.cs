namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// How a channel's measured currents count: not at all, as the total current of the channel
    /// (charging and other consumers), or as the building's other consumers only. Each row of
    /// names is one value.
    /// </summary>
    public enum MeassurementType
    {
        None,
        NoMeassurement = None,
        DONT_CONSIDER = None,
        Total,
        Building,
        ADDITIVE = Building,
        /// <summary>The measured values are set from outside (a data point), not measured.</summary>
        Overridden,
    }
}
