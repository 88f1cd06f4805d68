namespace Sydefen.Definitions.Constants
{
    /// <summary>
    /// Flags of component properties and of the comparison of their values.
    /// </summary>
    public static class AttributeFlags
    {
        public const ushort FLAG_NONE = 0x0000;

        /// <summary>
        /// Arrays count as changed when their length changes, not only their elements.
        /// </summary>
        public const ushort FLAG_COMPARE_ARRAY_LENGTH = 0x0001;
    }
}
