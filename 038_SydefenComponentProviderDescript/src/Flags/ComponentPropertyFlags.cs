using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of Gardena and MediaViewer give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum ComponentPropertyFlags : ushort
    {
        /// <summary>
        /// With AlwaysSave and AlwaysExpandedEditor on the channel list, which stays editable in its form.
        /// </summary>
        ReadOnly = PropertyFlags.None,
        AlwaysSave = PropertyFlags.RefreshProperties,
        AlwaysExpandedEditor = PropertyFlags.DefaultEditor,
        DontCreateForDesignerItem = PropertyFlags.None
    }
}
