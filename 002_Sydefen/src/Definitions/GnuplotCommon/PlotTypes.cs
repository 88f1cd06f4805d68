namespace Sydefen.Definitions.GnuplotCommon
{
    /// <summary>
    /// How one series is drawn. The plotter component, its channel editor and the plot helper of 027
    /// name the same kinds differently: SolidLine, LINE and TimeSeries are lines over time,
    /// FilledCurves, FILLEDLINE and Areas the area below them, Barchart and Boxes bars.
    /// </summary>
    public enum PlotTypes
    {
        SolidLine = 0,
        LINE = SolidLine,
        TimeSeries = SolidLine,
        FilledCurves = 1,
        FILLEDLINE = FilledCurves,
        Areas = FilledCurves,
        Barchart = 2,
        Boxes = Barchart,
        STAIRS = 3,
        Scatter = 4,
    }
}
