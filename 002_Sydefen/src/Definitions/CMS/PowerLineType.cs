namespace Sydefen.Definitions.CMS
{
    /// <summary>
    /// The line a CMS channel's circuit hangs on: one phase against neutral (its phase voltage),
    /// the neutral itself, or two phases (the line-to-line voltage).
    /// </summary>
    public enum PowerLineType
    {
        L1,
        L2,
        L3,
        N,
        L1L2,
        L2L3,
        L3L1
    }
}
