/*
 * Registers three custom editors for KoubachiComponent in the shared EditorsProvider: the channel
 * list descriptor for Channels and the UIntRange descriptor types for UpdateInterval and Timeout,
 * each keyed by "Component.Property" with a null third argument.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Koubachi;

namespace Sydefen.ComponentProvider.Descriptions.Koubachi
{
  public class KoubachiPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("KoubachiComponent.Channels", typeof(KoubachiChannelListEditorDescriptor), null);
      EditorsProvider.Singleton.RegisterEditorDescriptor("KoubachiComponent.UpdateInterval", typeof(EditorDescriptorUIntRangeUpdateInterval), null);
      EditorsProvider.Singleton.RegisterEditorDescriptor("KoubachiComponent.Timeout", typeof(EditorDescriptorUIntRangeTimeout), null);
    }
  }
}
