/*
 * Binds SwitchPageViewModel.SwitchPageType to its own editor type with no editor data. Being
 * static, the method uses no state from the inherited base class.
 */
using Sydefen.ComponentProvider.Descriptions.PropertyDescriptions;
using Sydefen.Editors;
using Sydefen.Editors.SwitchPage;

namespace Sydefen.ComponentProvider.Descriptions.SwitchPage
{
    public class SwitchPagePropertyEditorInfos : ComponentTypePropertyDescriptions
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("SwitchPageViewModel.SwitchPageType", typeof(EditorDescriptorSwitchPageType), null);
        }
    }
}
