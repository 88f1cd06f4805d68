using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of FaultManager and GraphicalLogic give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum ComponentMetaPropertyAttributes : ushort
    {
        None = PropertyFlags.None,
        IsReadOnly = PropertyFlags.ReadOnly,
        IsVisible = PropertyFlags.None,
        IsReadWrite = PropertyFlags.RefreshProperties,
        /// <summary>
        /// With IsReadWrite: the main data (logic, message definitions).
        /// </summary>
        IsReadOnlyInRunningPlugin = PropertyFlags.DefaultEditor
    }
}
