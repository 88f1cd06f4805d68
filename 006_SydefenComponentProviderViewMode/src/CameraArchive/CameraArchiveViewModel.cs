/*
 * View model adding no properties. InitStaticProperties merely forwards to the base
 * implementation.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.CameraArchive
{
    public class CameraArchiveViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public CameraArchiveViewModel() { }
    }
}
