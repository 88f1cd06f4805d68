using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of AvmAHA, Casambi, Clage and ChargeStationBridge (which give no flag as (PropertyDescriptionAttributes)0) give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum PropertyDescriptionAttributes : ushort
    {
        /// <summary>
        /// The channel list.
        /// </summary>
        InhibitChangeBeforeStart = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor
    }
}
