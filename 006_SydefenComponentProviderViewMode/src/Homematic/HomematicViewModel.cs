/*
 * View model whose InitStaticProperties override only forwards to the base implementation.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Homematic
{
    public class HomematicViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public HomematicViewModel() { }
    }
}
