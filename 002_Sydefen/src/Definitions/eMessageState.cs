namespace Sydefen.Definitions
{
    /// <summary>
    /// State of a fault message.
    /// </summary>
    public enum eMessageState
    {
        Na,
        Triggered,
        Ended
    }
}
