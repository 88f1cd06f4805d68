/*
 * Binds the Effects, Panels and Connection properties to custom editor descriptor types in the
 * shared EditorsProvider singleton. Each key is the component type and property name joined with a
 * dot, and no editor data is passed.
 */
using Sydefen.Definitions;
using Sydefen.Editors;

namespace Sydefen.ComponentProvider.Descriptions.Nanoleaf
{
  public class NanoleafPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor( "NanoleafComponent.Effects", typeof( Sydefen.Editors.Nanoleaf.EffectListEditorDescriptor), (EditorData)null);
      EditorsProvider.Singleton.RegisterEditorDescriptor( "NanoleafComponent.Panels", typeof( Sydefen.Editors.Nanoleaf.PanelListEditorDescriptor), (EditorData)null);
      EditorsProvider.Singleton.RegisterEditorDescriptor( "NanoleafComponent.Connection", typeof( Sydefen.Editors.Nanoleaf.ConnectionEditorDescriptor), (EditorData)null);
    }
  }
}
