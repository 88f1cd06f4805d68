namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// What a received value changed in the state of a fault message's input.
    /// </summary>
    public enum MalfunctionMessageValueStateTransitions
    {
        /// <summary>
        /// Nothing to do (the state stays, or the message is disabled).
        /// </summary>
        NoTransition = 0,
        /// <summary>
        /// The fault is raised.
        /// </summary>
        OK_to_fault = 1,
        /// <summary>
        /// The value is not allowed, the minimum trigger duration has not run out yet.
        /// </summary>
        OutOfRange_to_pending = 2,
        /// <summary>
        /// A value not allowed came again while the fault is raised: the fault stays, confirmed
        /// messages of it ask for attention again.
        /// </summary>
        Fault_to_OK = 3,
        /// <summary>
        /// The value is allowed again after a fault or a pending value out of range.
        /// </summary>
        OutOfRange_to_OK = 4
    }
}
