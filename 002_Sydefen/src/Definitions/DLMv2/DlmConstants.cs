namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// Defaults of the load management.
    /// </summary>
    public static class DlmConstants
    {
        /// <summary>
        /// Seconds after the start before current is shared beyond the minimum (the stations'
        /// states are known then).
        /// </summary>
        public const int StartUpDelay = 120;
    }
}
