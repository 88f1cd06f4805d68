namespace Sydefen.Definitions
{
    /// <summary>
    /// Where a property registered with AddProperty is shown (flags of AddProperty).
    /// </summary>
    public static class DP_Visibility
    {
        /// <summary>
        /// Not shown in the editor: derived from other properties.
        /// </summary>
        public const ushort Hidden = 0x10;

        /// <summary>
        /// Used by the running component only.
        /// </summary>
        public const ushort OnlyRuntime = 0x20;
    }
}
