/*
 * View model with no state of its own. Its InitStaticProperties override only defers to the base
 * version.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.OperatingHoursMediator
{
    public class OperatingHoursMediatorViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public OperatingHoursMediatorViewModel() { }
    }
}
