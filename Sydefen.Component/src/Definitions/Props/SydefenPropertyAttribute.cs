namespace Sydefen.Component.Definitions.Props
{
    /// <summary>
    /// Attributes of a property given to AddProperty.
    /// </summary>
    public static class SydefenPropertyAttribute
    {
        /// <summary>
        /// The attribute flags.
        /// </summary>
        public static class PropertyAttributeTypes
        {
            /// <summary>
            /// A plain property without attributes.
            /// </summary>
            public const ushort None = 0;
        }
    }
}
