namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// Priority of a fault message. The files name the four priorities in several ways; each set
    /// of names is one value (the numbers are those of ePriority, which the editor shows).
    /// </summary>
    public enum MalfunctionMessagePriority
    {
        Info = 0,
        Low = 1,
        Mid = 2,
        High = 3,

        PRIORITY_NEUTRAL = Info,
        PRIORITY_LOW = Low,
        PRIORITY_MID = Mid,
        PRIORITY_HIGH = High,

        Quiet = Low,
        Log = Info,
        Warning = Mid,
        Normal = Mid,
        Error = High
    }
}
