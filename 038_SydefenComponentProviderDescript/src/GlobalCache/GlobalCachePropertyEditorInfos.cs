/*
 * Associates the Connectors and IrCodes properties of GlobalCacheComponent with their editor
 * descriptor types in the shared EditorsProvider singleton, keyed as component type and property
 * name joined by a dot.
 */
using Sydefen.Editors;
using Sydefen.Editors.GlobalCache;

namespace Sydefen.ComponentProvider.Descriptions.GlobalCache
{
  public class GlobalCachePropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("GlobalCacheComponent.Connectors", typeof(EditorDescriptorConnectors), null);
      EditorsProvider.Singleton.RegisterEditorDescriptor("GlobalCacheComponent.IrCodes", typeof(EditorDescriptorIrCodes), null);
    }
  }
}
