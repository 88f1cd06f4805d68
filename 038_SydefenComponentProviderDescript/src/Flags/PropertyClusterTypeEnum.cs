using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of SunForecast give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum PropertyClusterTypeEnum : ushort
    {
        GENERAL_EDITABLE = PropertyFlags.None,
        /// <summary>
        /// The lists edited in a form.
        /// </summary>
        EXTERN_EDITOR = PropertyFlags.RefreshProperties,
        /// <summary>
        /// The channel list.
        /// </summary>
        GENERAL_BROWSE_BUTTON = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor
    }
}
