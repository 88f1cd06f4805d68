using Sydefen.Definitions.Clage;

namespace Sydefen.Editors.Clage
{
    /// <summary>
    /// The editor of the Clage component's connection (home server address, user, password,
    /// HTTPS, timeout): its settings in a property grid popup.
    /// </summary>
    public class EditorDescriptorConnection : PropertyGridPopupEditorDescriptor<ConnectionConfig>
    {
    }
}
