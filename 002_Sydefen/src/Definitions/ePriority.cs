namespace Sydefen.Definitions
{
    /// <summary>
    /// Priority of a message.
    /// </summary>
    public enum ePriority
    {
        Neutral,
        Low,
        Mid,
        High
    }
}
