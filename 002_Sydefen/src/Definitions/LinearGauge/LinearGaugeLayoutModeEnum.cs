namespace Sydefen.Definitions.LinearGauge
{
    /// <summary>
    /// Direction in which the linear gauge's bar grows.
    /// </summary>
    public enum LinearGaugeLayoutModeEnum
    {
        BottomToTop,
        TopToBottom,
        LeftToRight,
        RightToLeft
    }
}
