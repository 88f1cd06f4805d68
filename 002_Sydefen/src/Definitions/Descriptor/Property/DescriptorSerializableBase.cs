namespace Sydefen.Definitions.Descriptor.Property
{
    /// <summary>
    /// Base names of the stored property descriptors: who may see and edit a property, given to
    /// AddProperty as its flags.
    /// </summary>
    public abstract class DescriptorSerializableBase
    {
        /// <summary>
        /// Protection of a property, as the flags of AddProperty.
        /// </summary>
        public static class ProtectionGroup
        {
            /// <summary>
            /// Edited by an administrator (no flag).
            /// </summary>
            public const ushort Admin = 0x0000;

            /// <summary>
            /// Kept for the component's own use (the internal-only flag, as other components give
            /// their channel lists).
            /// </summary>
            public const ushort Private = 0x0008;
        }
    }
}
