/*
 * View model with no state of its own. Its InitStaticProperties override only defers to the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.BoseVolumeCheck
{
    public class BoseVolumeCheckViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public BoseVolumeCheckViewModel() { }
    }
}
