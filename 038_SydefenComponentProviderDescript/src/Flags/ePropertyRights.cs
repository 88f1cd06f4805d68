using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of OCPP give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum ePropertyRights : ushort
    {
        None = PropertyFlags.None,
        /// <summary>
        /// The lists (meters, configurations, backends).
        /// </summary>
        Write = PropertyFlags.RefreshProperties,
        /// <summary>
        /// With Write: the channel list.
        /// </summary>
        IsRuntimeProperty = PropertyFlags.DefaultEditor
    }
}
