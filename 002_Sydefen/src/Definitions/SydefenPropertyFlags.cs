namespace Sydefen.Definitions
{
    /// <summary>
    /// Flags of AddProperty: how the editor shows a property.
    /// </summary>
    public static class SydefenPropertyFlags
    {
        public const ushort PF_PROPERTY = 0;

        /// <summary>
        /// A property the editor shows first (scale limits, ranges).
        /// </summary>
        public const ushort PF_IMPORTANT_PROPERTY = 0x0020;
    }
}
