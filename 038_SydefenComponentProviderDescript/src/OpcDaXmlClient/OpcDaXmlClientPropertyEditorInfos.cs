/*
 * Registers the node list editor and the connection editor for the two OpcDaXmlClientComponent
 * properties that use them, keyed by "Component.Property" in the shared EditorsProvider with a
 * null third argument.
 */
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions.ValidationRules.Controls;
using Sydefen.Editors;
using Sydefen.Editors.OpcDaXmlClient;

namespace Sydefen.ComponentProvider.Descriptions.OpcDaXmlClient
{
  public class OpcDaXmlClientPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("OpcDaXmlClientComponent.Nodes", typeof(OpcDaXmlClientChannelListEditorDescriptor), null);
      EditorsProvider.Singleton.RegisterEditorDescriptor("OpcDaXmlClientComponent.ServerConnection", typeof(EditorDescriptorConnection), null);
    }
  }
}
