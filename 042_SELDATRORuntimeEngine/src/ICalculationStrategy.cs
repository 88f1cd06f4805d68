namespace SELDATRO.RuntimeEngine
{
    /// <summary>
    /// All concrete components use this stratgegy to calculate their PointSignals
    /// </summary>
    public interface ICalculationStrategy
    {
        /// <summary>
        /// Gets the current input signals and the clock and returns the output signals for that
        /// step.
        /// </summary>
        PointSignals CalculateSignals(Clock clock, PointSignals inputSignals);

        /// <summary>
        /// Signals the component holds before its first calculation.
        /// </summary>
        PointSignals InitialSignals { get; }
    }
}
