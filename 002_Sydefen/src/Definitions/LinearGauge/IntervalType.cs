namespace Sydefen.Definitions.LinearGauge
{
    /// <summary>
    /// Interval of the scale of a gauge that a value falls in; None when it is in none. The
    /// linear gauge names them Interval1..5 and Undefined, the circular gauge IntervalType1..5:
    /// the same values.
    /// </summary>
    public enum IntervalType
    {
        None,
        Interval1,
        Interval2,
        Interval3,
        Interval4,
        Interval5,

        Undefined = None,
        IntervalType1 = Interval1,
        IntervalType2 = Interval2,
        IntervalType3 = Interval3,
        IntervalType4 = Interval4,
        IntervalType5 = Interval5
    }
}
