namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// What a DaliDeviceToDisplayData holds.
    /// </summary>
    public enum SendedDataType
    {
        /// <summary>
        /// The device, the test groups and the test history.
        /// </summary>
        FullData,

        /// <summary>
        /// Only the operating time.
        /// </summary>
        OnlyOperatingTimes
    }
}
