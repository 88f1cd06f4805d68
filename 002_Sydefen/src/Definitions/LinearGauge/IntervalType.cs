namespace Sydefen.Definitions.LinearGauge
{
    /// <summary>
    /// Interval of the scale of a linear gauge.
    /// </summary>
    public enum IntervalType
    {
        None
    }
}
