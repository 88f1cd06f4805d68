namespace Sydefen.Definitions.MarqueeText
{
    /// <summary>
    /// Direction in which a marquee text scrolls. The component names them by the movement
    /// (ScrollLeft, ScrollRight, Up, Down), the view by where the text comes from and goes to:
    /// the same values.
    /// </summary>
    public enum Directions
    {
        ScrollLeft,
        ScrollRight,
        Up,
        Down,

        RightToLeft = ScrollLeft,
        ToLeft = ScrollLeft,
        LeftToRight = ScrollRight,
        BottomToTop = Up,
        TopToBottom = Down
    }
}
