namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// The distribution algorithm of the load management.
    /// </summary>
    public enum Algorithm
    {
        Standard,
        Alt,
        Simpleton,
        FixedChannelAssignment,
    }
}
