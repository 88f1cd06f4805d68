namespace Sydefen.Definitions.DenonHeos
{
    /// <summary>
    /// The shuffle modes of a player, spelled as the protocol words; None: not given.
    /// </summary>
    public enum ShuffleModes
    {
        None,
        on,
        off
    }
}
