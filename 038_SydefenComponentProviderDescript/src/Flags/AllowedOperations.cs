using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of PanasonicTv give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum AllowedOperations : ushort
    {
        None = PropertyFlags.None,
        Execute = PropertyFlags.None,
        /// <summary>
        /// The channel list (HbbtvChannels).
        /// </summary>
        Write = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor
    }
}
