namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// The themes of the charts (plotter, consumption values), by the names of the chart library's
    /// theme manager, which applies a theme by its name.
    /// </summary>
    public enum SciChartThemes
    {
        BlackSteel,
        BrightSpark,
        Chrome,
        Electric,
        ExpressionDark,
        ExpressionLight,
        Oscilloscope,
        BlueSteel
    }
}
