namespace Sydefen.Definitions.Profibus
{
    /// <summary>
    /// The memory area of the S7 station that a Profibus channel addresses through the IBH Link:
    /// inputs, outputs, flags (Merker), data blocks, timers and counters.
    /// </summary>
    public enum ObjectTypes
    {
        DataBlock = 0,
        Merker = 1,
        Input = 2,
        Output = 3,
        Time = 4,
        Counter = 5
    }
}
