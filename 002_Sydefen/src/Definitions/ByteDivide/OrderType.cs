namespace Sydefen.Definitions.ByteDivide
{
    /// <summary>
    /// Order in which the byte divider sends the eight bits of a received byte: all at once, the
    /// bits that are off before the ones that are on, or the other way round.
    /// </summary>
    public enum OrderType
    {
        OneShot,
        WithFalseFirst,
        WithTrueFirst
    }
}
