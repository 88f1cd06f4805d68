using Sydefen.Definitions.Torrito;

namespace Sydefen.Editors.Torrito
{
    /// <summary>
    /// The editor of the Torrito component's connection (cloud sign-in and session, timeout): its settings in a property grid popup.
    /// </summary>
    public class EditorDescriptorConnection : PropertyGridPopupEditorDescriptor<ConnectionConfig>
    {
    }
}
