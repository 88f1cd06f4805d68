using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of Lua, FrogBlue and EspaXHost give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum FromServerProperyAttributes : ushort
    {
        None = PropertyFlags.None,
        Hidden = PropertyFlags.Hidden,
        /// <summary>
        /// The lists edited in a form.
        /// </summary>
        NoEdit = PropertyFlags.RefreshProperties,
        /// <summary>
        /// The main list or code.
        /// </summary>
        Once = PropertyFlags.DefaultEditor
    }
}
