using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of Gnuplot give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum EditorRendererType : ushort
    {
        EditorRendererTypeCustom = PropertyFlags.None,
        /// <summary>
        /// The channel list (with HiddenInProcessContext).
        /// </summary>
        PropertySlider1Byte = PropertyFlags.RefreshProperties,
        HiddenInProcessContext = PropertyFlags.DefaultEditor
    }
}
