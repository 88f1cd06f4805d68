/*
 * View model registering no extra properties. InitStaticProperties simply calls the base version.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.LightwareMx2
{
    public class LightwareMx2ViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public LightwareMx2ViewModel() { }
    }
}
