namespace Sydefen.Definitions.DenonHeos
{
    /// <summary>
    /// The play states of a player, spelled as the protocol words.
    /// </summary>
    public enum PlayStates
    {
        play,
        pause,
        stop
    }
}
