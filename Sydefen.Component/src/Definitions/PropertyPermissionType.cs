namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Flags of a property given to AddProperty that say who may change it; ReadWrite: a plain
    /// setting.
    /// </summary>
    public static class PropertyPermissionType
    {
        public const ushort ReadWrite = 0;
    }
}
