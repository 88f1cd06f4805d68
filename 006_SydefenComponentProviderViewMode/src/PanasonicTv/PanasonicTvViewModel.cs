/*
 * View model whose InitStaticProperties override only forwards to the base implementation.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.PanasonicTv
{
    public class PanasonicTvViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public PanasonicTvViewModel() { }
    }
}
