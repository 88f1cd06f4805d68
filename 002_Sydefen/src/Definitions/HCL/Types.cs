namespace Sydefen.Definitions.HCL
{
    /// <summary>
    /// Curve of colour temperature and brightness over the active time.
    /// </summary>
    public enum Types : byte
    {
        /// <summary>
        /// Daylight: rises to the maximum at the middle of the active time and falls again.
        /// </summary>
        Diurnal,
        /// <summary>
        /// Activating light.
        /// </summary>
        Interference
    }
}
