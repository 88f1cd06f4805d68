namespace Sydefen.Definitions
{
    /// <summary>
    /// Event in the life of a fault message.
    /// </summary>
    public enum eTrigger
    {
        Na,
        Triggered,
        Confirmed,
        Parked,
        Ended
    }
}
