using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of AlarmClock give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum eGroup : ushort
    {
        ESSENTIAL = PropertyFlags.None,
        /// <summary>
        /// The output list.
        /// </summary>
        OUTPUTS = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor
    }
}
