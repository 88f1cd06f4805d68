namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// The state of the last value of a fault message's input.
    /// </summary>
    public enum MalfunctionMessageValueStates
    {
        /// <summary>
        /// No definition (what the display shows for a missing one).
        /// </summary>
        Error = 0,
        /// <summary>
        /// The value is allowed.
        /// </summary>
        OK_state = 1,
        /// <summary>
        /// The value is not allowed, but not yet for the minimum trigger duration.
        /// </summary>
        OutOfRange_state = 2,
        /// <summary>
        /// The value is not allowed: the fault is raised.
        /// </summary>
        Fault_state = 3
    }
}
