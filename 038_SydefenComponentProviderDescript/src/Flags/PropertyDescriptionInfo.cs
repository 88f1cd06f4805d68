using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of HttpListener, HttpClient,
    /// GlobalCache and Serial give them (the kind of control that edits the property).
    /// </summary>
    public static class PropertyDescriptionInfo
    {
        /// <summary>
        /// The values are those of Sydefen.Definitions.PropertyFlags.
        /// </summary>
        public enum UiControlDevExpressControlTypes : ushort
        {
            TextBox = PropertyFlags.None,
            /// <summary>
            /// A list edited in a grid: the channel list.
            /// </summary>
            GridView = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor,
            BandedGridView = PropertyFlags.None
        }
    }
}
