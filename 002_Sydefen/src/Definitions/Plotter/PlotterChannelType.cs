namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// Whether a curve shows measured values or on/off states.
    /// </summary>
    public enum PlotterChannelType
    {
        Analog,
        Digital
    }
}
