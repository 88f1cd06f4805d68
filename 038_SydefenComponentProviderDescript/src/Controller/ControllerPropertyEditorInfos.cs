/*
 * Registers the custom UiStyle editor for the controller view model with the shared
 * EditorsProvider singleton, passing no extra data.
 */
using Sydefen.Editors;
using Sydefen.Editors.Controller;

namespace Sydefen.ComponentProvider.Descriptions.Controller
{
    public class ControllerPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos() 
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("ControllerViewModel.UiStyle", typeof(EditorDescriptorControllerUiStyle), null);
        }
    }
}
