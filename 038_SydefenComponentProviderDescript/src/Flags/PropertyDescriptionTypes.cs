using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of Dali and Rapix give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum PropertyDescriptionTypes : ushort
    {
        None = PropertyFlags.None,
        /// <summary>
        /// The lists edited in a form.
        /// </summary>
        IsReadOnlyString = PropertyFlags.RefreshProperties,
        /// <summary>
        /// With IsReadOnlyString: the channel list.
        /// </summary>
        IsContainerForComplexValue = PropertyFlags.DefaultEditor
    }
}
