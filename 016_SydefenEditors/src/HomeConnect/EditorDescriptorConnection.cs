using Sydefen.Definitions.HomeConnect;

namespace Sydefen.Editors.HomeConnect
{
    /// <summary>
    /// The editor of the Home Connect component's connection (cloud address, client ID and secret,
    /// scope, tokens, timeout): its settings in a property grid popup.
    /// </summary>
    public class EditorDescriptorConnection : PropertyGridPopupEditorDescriptor<ConnectionConfig>
    {
    }
}
