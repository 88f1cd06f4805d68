using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of CMS and BoseVolumeCheck give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum PropertyInfoFlags : ushort
    {
        ReadWrite = PropertyFlags.None,
        XmlElementName = PropertyFlags.None,
        /// <summary>
        /// The channel list.
        /// </summary>
        Preserve = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor
    }
}
