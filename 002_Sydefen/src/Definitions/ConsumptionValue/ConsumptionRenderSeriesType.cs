namespace Sydefen.Definitions.ConsumptionValue
{
    /// <summary>
    /// How a consumption monitor draws a series. LineSeries and StepLineSeries are the settings' names
    /// of Line and StepLine.
    /// </summary>
    public enum ConsumptionRenderSeriesType
    {
        Line,
        Area,
        Scatter,
        Stick,
        Impulse,
        StepLine,
        ImpulseStep,
        LineSeries = Line,
        StepLineSeries = StepLine
    }
}
