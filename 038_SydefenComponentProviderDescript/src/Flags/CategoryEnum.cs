using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of PhillipsHue and DoorPhoneKit give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum CategoryEnum : ushort
    {
        UserStateChangable = PropertyFlags.None,
        /// <summary>
        /// The lists (lamps, sensors, groups, scenes).
        /// </summary>
        BasicConfiguration = PropertyFlags.RefreshProperties,
        /// <summary>
        /// With BasicConfiguration: the channel list.
        /// </summary>
        PrimaryProperty = PropertyFlags.DefaultEditor,
        /// <summary>
        /// The e-mail account settings, which DoorPhone gives as 256.
        /// </summary>
        StateOrEvent = 0x100
    }
}
