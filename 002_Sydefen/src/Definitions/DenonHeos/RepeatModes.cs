namespace Sydefen.Definitions.DenonHeos
{
    /// <summary>
    /// The repeat modes of a player, spelled as the protocol words; None: not given.
    /// </summary>
    public enum RepeatModes
    {
        None,
        on_all,
        on_one,
        off
    }
}
