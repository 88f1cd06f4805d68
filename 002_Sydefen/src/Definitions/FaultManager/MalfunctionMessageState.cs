namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// State of a fault message.
    /// </summary>
    public enum MalfunctionMessageState
    {
        NONE,
        Active
    }
}
