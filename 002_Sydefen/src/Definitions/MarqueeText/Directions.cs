namespace Sydefen.Definitions.MarqueeText
{
    /// <summary>
    /// Direction in which a marquee text scrolls.
    /// </summary>
    public enum Directions
    {
        ScrollLeft,
        ToLeft = ScrollLeft
    }
}
