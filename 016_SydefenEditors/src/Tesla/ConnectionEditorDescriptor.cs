using Sydefen.Definitions.Tesla;

namespace Sydefen.Editors.Tesla
{
    /// <summary>
    /// The editor of the Tesla component's connection (service addresses, account, tokens): its
    /// settings in a property grid popup.
    /// </summary>
    public class ConnectionEditorDescriptor : PropertyGridPopupEditorDescriptor<TeslaConnection>
    {
    }
}
