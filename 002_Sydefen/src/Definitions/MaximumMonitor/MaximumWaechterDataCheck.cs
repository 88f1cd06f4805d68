namespace Sydefen.Definitions.MaximumMonitor
{
    /// <summary>
    /// The values an output's times start from when its setting changes: no time running (start 0,
    /// the time counts as run out).
    /// </summary>
    public static class MaximumWaechterDataCheck
    {
        public const uint CALCULATION_START_MAXIMALE_AUSSCHALTZEIT_DEFAULT_VALUE = 0;
        public const uint CALCULATION_START_MINDEST_AUSSCHALTZEIT_DEFAULT_VALUE = 0;
        public const uint CALCULATION_START_MINDEST_EINSCHALTDAUER_DEFAULT_VALUE = 0;
        public const uint CALCULATION_START_PERIODEN_SPERRZEIT_DEFAULT_VALUE = 0;

        public const bool CALCULATION_STATUS_MAXIMALE_AUSSCHALTZEIT_DEFAULT_VALUE = true;
        public const bool CALCULATION_STATUS_MINDEST_AUSSCHALTZEIT_DEFAULT_VALUE = true;
        public const bool CALCULATION_STATUS_MINDEST_EINSCHALTDAUER_DEFAULT_VALUE = true;
        public const bool CALCULATION_STATUS_PERIODEN_SPERRZEIT_DEFAULT_VALUE = true;
    }
}
