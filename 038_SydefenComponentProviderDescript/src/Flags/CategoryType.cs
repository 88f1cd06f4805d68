using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of Controller, ColorPicker, Plotter and ConsumptionValueStorage give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum CategoryType : ushort
    {
        Basic = PropertyFlags.None,
        ReadWrite = PropertyFlags.None,
        Check = PropertyFlags.None,
        /// <summary>
        /// The channel list.
        /// </summary>
        WriteOnly = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor,
        /// <summary>
        /// The input list, changed only in its form.
        /// </summary>
        ReadOnly = PropertyFlags.RefreshProperties
    }
}
