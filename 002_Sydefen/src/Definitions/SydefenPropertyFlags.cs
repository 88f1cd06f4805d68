namespace Sydefen.Definitions
{
    /// <summary>
    /// Flags of AddProperty: how the editor shows a property.
    /// </summary>
    public static class SydefenPropertyFlags
    {
        public const ushort PF_PROPERTY = 0;

        /// <summary>
        /// No flag (the light scene's name of PF_PROPERTY).
        /// </summary>
        public const ushort None = 0;

        /// <summary>
        /// The value goes to the views with the component's configuration data (the light scene's
        /// channel list).
        /// </summary>
        public const ushort SendWithConfigData = 0x0040;

        /// <summary>
        /// A property the editor shows first (scale limits, ranges).
        /// </summary>
        public const ushort PF_IMPORTANT_PROPERTY = 0x0020;
    }
}
