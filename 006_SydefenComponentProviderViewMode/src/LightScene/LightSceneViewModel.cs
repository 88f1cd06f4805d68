/*
 * View model whose InitStaticProperties override only forwards to the base implementation.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.LightScene
{
    public class LightSceneViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public LightSceneViewModel() { }
    }
}
