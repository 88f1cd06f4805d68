namespace Sydefen.Definitions
{
    /// <summary>
    /// Flags of a property registered with AddProperty.
    /// </summary>
    public static class PropertyOptions
    {
        /// <summary>
        /// A property of the component's own settings, edited in the editor and saved with the
        /// project (the 0x200 the components give as a number).
        /// </summary>
        public const ushort Public = 0x200;
    }
}
