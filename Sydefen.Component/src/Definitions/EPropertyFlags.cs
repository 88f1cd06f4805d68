namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Flags of a property registered with SydefenComponent.AddProperty.
    /// </summary>
    public enum EPropertyFlags : ushort
    {
        None = 0,

        /// <summary>
        /// A setting of the component edited in the editor and saved with the project (the same
        /// flag as Sydefen.Definitions.PropertyOptions.Public).
        /// </summary>
        Configurable = 0x200,

        /// <summary>
        /// The digitalSTROM component's names (ePropertyflags): a setting, or a list whose entries
        /// become shared properties.
        /// </summary>
        IsValue = SydefenComponent.PropertyType.Config,
        IsSaveableValue = SydefenComponent.PropertyType.Addressable
    }
}
