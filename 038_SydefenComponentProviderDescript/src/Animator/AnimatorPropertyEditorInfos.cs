/*
 * Registers the animated controller's images editor descriptor for AnimatorViewModel.Images, so
 * the image lists of both components use the same editor type.
 */
namespace Sydefen.ComponentProvider.Descriptions.Animator
{
    public class AnimatorPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("AnimatorViewModel.Images", typeof(Editors.AnimatedController.AnimatedControllerImagesEditorDescriptor));
        }
    }
}
