using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of InfluxDbWriter give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum PropertyStoreToReloadType : ushort
    {
        Undefined = PropertyFlags.None,
        /// <summary>
        /// The channel list.
        /// </summary>
        AllOtherObjectInstances = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor
    }
}
