using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of ColorShow and LinearGauge give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum PropertyDefinitionDescriptionCategory : ushort
    {
        ComboBox = PropertyFlags.None,
        /// <summary>
        /// The scale values, which CircularGauge gives as 512.
        /// </summary>
        double_value = 0x200
    }
}
