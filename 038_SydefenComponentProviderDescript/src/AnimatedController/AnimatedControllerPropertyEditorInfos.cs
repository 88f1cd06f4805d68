/*
 * Attaches the images editor descriptor to AnimatedControllerViewModel.Images, the Images property
 * registered on that view model in the controller descriptions.
 */
namespace Sydefen.ComponentProvider.Descriptions.AnimatedController
{
    public class AnimatedControllerPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("AnimatedControllerViewModel.Images", typeof(Editors.AnimatedController.AnimatedControllerImagesEditorDescriptor));
        }
    }
}
