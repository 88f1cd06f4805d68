namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// The property flags the plotter gives its properties under the name of their grouping: None
    /// is no flag (0), as for the other components' properties.
    /// </summary>
    public static class InteraptionGrouping
    {
        public const ushort None = 0;
    }
}
