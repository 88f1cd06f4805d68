using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of Gnuplot2 give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum ECategoryFlags : ushort
    {
        PropertyNone = PropertyFlags.None,
        /// <summary>
        /// The channel list.
        /// </summary>
        MustBeSet = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor
    }
}
