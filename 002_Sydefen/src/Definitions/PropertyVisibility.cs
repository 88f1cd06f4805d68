namespace Sydefen.Definitions
{
    /// <summary>
    /// Visibility flags of a property description in the editor's property grid.
    /// </summary>
    public static class PropertyVisibility
    {
        /// <summary>
        /// Shown as usual (no flag set).
        /// </summary>
        public const ushort Normal = 0;
    }
}
