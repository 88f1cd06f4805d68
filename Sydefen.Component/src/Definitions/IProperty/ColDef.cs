namespace Sydefen.Component.Definitions.IProperty
{
    /// <summary>
    /// Column flags a component gives AddProperty for a property of the property grid.
    /// </summary>
    public enum ColDef : ushort
    {
        /// <summary>
        /// No flags: a plain property.
        /// </summary>
        __NONE = 0
    }
}
