namespace Sydefen.Definitions.Gnuplot2
{
    /// <summary>
    /// How the second plotter draws its channels, in the order of its plot type editor's texts:
    /// lines over time, a pie of the channels' last values, or bars of them.
    /// </summary>
    public enum PlotType
    {
        LINE,
        PIE,
        BAR
    }
}
