/*
 * Registers property editors with the shared EditorsProvider singleton under
 * "YamahaMusicCastComponent.<property>" keys. It links Port to EditorDescriptorUIntRangePort and
 * Inputs to EditorDescriptorInputChannels, passing null editor data for both.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.YamahaMusicCast;

namespace Sydefen.ComponentProvider.Descriptions.YamahaMusicCast
{

  public class YamahaMusicCastPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("YamahaMusicCastComponent.Port", typeof(EditorDescriptorUIntRangePort), (EditorData)null);
      EditorsProvider.Singleton.RegisterEditorDescriptor("YamahaMusicCastComponent.Inputs", typeof(EditorDescriptorInputChannels), (EditorData)null);
    }
  }
}
