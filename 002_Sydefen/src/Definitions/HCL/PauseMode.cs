namespace Sydefen.Definitions.HCL
{
    /// <summary>
    /// What the light does while the cycle pauses (or a manual value is given).
    /// </summary>
    public enum PauseMode : byte
    {
        /// <summary>
        /// Keeps the last values.
        /// </summary>
        Last,
        /// <summary>
        /// Switches the light off.
        /// </summary>
        OffSwitching
    }
}
