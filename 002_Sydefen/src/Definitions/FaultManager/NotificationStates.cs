namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// What a fault message asks of the lamps: nothing, a steady light, or attention (blinking).
    /// The fault manager keeps the highest state per channel and priority, so the order counts.
    /// </summary>
    public enum NotificationStates
    {
        NoneActive = 0,
        NoAttentionNeeded = 1,
        NeedsAttention = 2,
        /// <summary>
        /// Attention for a fault that has already ended (its end still needs a confirmation).
        /// </summary>
        NeedsAttentionSolid = 3
    }
}
