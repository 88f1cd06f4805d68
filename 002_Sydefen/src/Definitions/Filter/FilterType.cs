namespace Sydefen.Definitions.Filter
{
    /// <summary>
    /// Digital filter applied to a curve's values.
    /// </summary>
    public enum FilterType
    {
        None,
        MovingAverage,
        MovingAverage_CustomWeighted,
        MovingAverage_LinearWeighted,
        MovingAverage_of_Medians,
        MovingMedian
    }
}
