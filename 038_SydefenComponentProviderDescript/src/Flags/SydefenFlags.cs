using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of Wallbe, Husqvarna, Feig, FreeAtHome, PlazaShading and LightwareModular give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum SydefenFlags : ushort
    {
        /// <summary>
        /// The channel list.
        /// </summary>
        PROPERTY_MULTI_COUNT_UNLIMITED = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor
    }
}
