using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of SMS, Tor, SimplePieChart and Profibus give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum ListChangedType : ushort
    {
        ItemChanged = PropertyFlags.RefreshProperties,
        /// <summary>
        /// With ItemChanged: the channel list.
        /// </summary>
        ItemAdded = PropertyFlags.DefaultEditor,
        /// <summary>
        /// With ItemChanged: the channel list.
        /// </summary>
        ItemDeleted = PropertyFlags.DefaultEditor
    }
}
