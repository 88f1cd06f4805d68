/*
 * Registers the channel list editor for JsonXmlNodesComponent.Channels in the shared
 * EditorsProvider registry, passing null as the third argument.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.JsonXmlNodes;

namespace Sydefen.ComponentProvider.Descriptions.JsonXmlNodes
{
  public class JsonXmlNodesPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("JsonXmlNodesComponent.Channels", typeof(JsonXmlNodesEntryListEditorDescriptor), null);
    }
  }
}
