namespace Sydefen.Definitions.Gnuplot
{
    /// <summary>
    /// How a plotter channel's points are thinned (for the plot, or a sampled channel's values in
    /// each sampling interval): not at all, the last point of each window, or the mean, the median
    /// or the minimum and maximum of each window. The editor names the same kinds ALL and
    /// SLIDING_WINDOW_*.
    /// </summary>
    public enum DownsamplingMethod
    {
        None = 0,
        ALL = None,
        FixedDistance = 1,
        SLIDING_WINDOW_LAST = FixedDistance,
        WindowMean = 2,
        SLIDING_WINDOW_MEAN = WindowMean,
        WindowMedian = 3,
        SLIDING_WINDOW_MEDIAN = WindowMedian,
        WindowMinMax = 4,
        SLIDING_WINDOW_MIXMAX = WindowMinMax,
    }
}
