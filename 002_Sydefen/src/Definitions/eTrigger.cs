namespace Sydefen.Definitions
{
    /// <summary>
    /// Event in the life of a fault message.
    /// </summary>
    public enum eTrigger
    {
        Na = 0,
        Triggered = 1,
        Confirmed = 8,
        Parked = 4,
        Ended = 2
    }
}
