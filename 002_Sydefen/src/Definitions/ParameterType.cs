namespace Sydefen.Definitions
{
    /// <summary>
    /// Flags of a component property (combined with | or + into the ushort flags of
    /// AddProperty): hidden from the property grid, calculated by the component, only for the
    /// super administrator or a secret user, a value range from 0 to the largest signed value,
    /// reset on change, a port, an optional IP address.
    /// </summary>
    public static class ParameterType
    {
        public const ushort none = 0;
        public const ushort hidden = 1;
        public const ushort calc = 2;
        public const ushort superadmin = 4;
        public const ushort secretuser = 8;
        public const ushort datarange0SignedMax = 16;
        public const ushort resett = 32;
        public const ushort port = 64;
        public const ushort ipaddressoptional = 128;
    }
}
