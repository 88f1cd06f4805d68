/*
 * Registers the editor descriptors for the Commands and Driver properties of SerialComponent in
 * the shared EditorsProvider singleton, keyed as component type and property name joined by a dot.
 */
using Sydefen.Editors;
using Sydefen.Editors.Serial;

namespace Sydefen.ComponentProvider.Descriptions.Serial
{
  public class SerialPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("SerialComponent.Commands", typeof(EditorDescriptorCommands), null);
      EditorsProvider.Singleton.RegisterEditorDescriptor("SerialComponent.Driver", typeof(EditorDescriptorDriver), null);
    }
  }
}
