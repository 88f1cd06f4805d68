using Sydefen.Definitions;

namespace Sydefen.Component.Properties
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of IEC60870Server,
    /// ClientController, EnergyPrices, Debugger, FTConnect and RestClient give them; the values are
    /// those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum PropertyGroups : ushort
    {
        Settings = PropertyFlags.None,
        Operation = PropertyFlags.None,
        Process = PropertyFlags.None,
        Content = PropertyFlags.None,
        Debug = PropertyFlags.None,
        /// <summary>
        /// With Settings: the channel list.
        /// </summary>
        Management = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor,
        /// <summary>
        /// With Settings: the lists edited in a form (profiles).
        /// </summary>
        Union = PropertyFlags.RefreshProperties
    }
}
