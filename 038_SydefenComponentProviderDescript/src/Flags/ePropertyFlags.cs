using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of DenonHeos and CalendarEditor give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum ePropertyFlags : ushort
    {
        /// <summary>
        /// The lists edited in a form.
        /// </summary>
        useFixList = PropertyFlags.RefreshProperties,
        /// <summary>
        /// With useFixList: the player list.
        /// </summary>
        hideInMultiSelection = PropertyFlags.DefaultEditor,
        writeDefaultValue = PropertyFlags.None
    }
}
