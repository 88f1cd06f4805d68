using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of SiemensLogo, WagoPfc and Veldaza give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum PropertyDefinitions : ushort
    {
        /// <summary>
        /// A setting shown and edited in the properties window.
        /// </summary>
        READONLY24EDITABLE = PropertyFlags.None,
        /// <summary>
        /// The channel or device list, edited in its own form.
        /// </summary>
        EDITABLE24GENERATE = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor
    }
}
