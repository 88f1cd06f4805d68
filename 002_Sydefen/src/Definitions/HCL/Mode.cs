namespace Sydefen.Definitions.HCL
{
    /// <summary>
    /// How the cycle is timed.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// A period and an active time of their own, counted from the start.
        /// </summary>
        FreePeriod,
        /// <summary>
        /// The day: active from a start time to an end time of the local clock.
        /// </summary>
        TimePeriod24,
        Local24h = TimePeriod24
    }
}
