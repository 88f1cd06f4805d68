namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// Priority of a fault message.
    /// </summary>
    public enum MalfunctionMessagePriority
    {
        Info,
        Normal
    }
}
