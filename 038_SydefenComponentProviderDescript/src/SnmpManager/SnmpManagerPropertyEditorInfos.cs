using Sydefen.Editors.StringArrayEditorComponent;
using Sydefen.Editors;
using Sydefen.Editors.DateTimeController;
using Sydefen.Editors.SnmpManager;
using Sydefen.Editors.SnmpCommon;

namespace Sydefen.ComponentProvider.Descriptions.SnmpManager
{
    /// <summary>
    /// Registeres property editors of snmp manager properties at editors provider.
    /// </summary>
    public class SnmpManagerPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Editors are registered on the shared provider instance, so a key registered here
            // applies wherever that provider is used.
            EditorsProvider editorsProvider = EditorsProvider.Singleton;

            // To add property editor for a property of a component, take this.
            editorsProvider.RegisterEditorDescriptor("SnmpManagerComponent.Channels", typeof(SnmpManagerEntryListEditorDescriptor));

            // The key is "ComponentType.PropertyName" and must match the names used in the
            // property descriptions for the editor to be found.
            editorsProvider.RegisterEditorDescriptor("SnmpManagerComponent.SnmpVersionAndSecurity", typeof(SnmpVersionEditorDescriptor));
        }
    }
}
