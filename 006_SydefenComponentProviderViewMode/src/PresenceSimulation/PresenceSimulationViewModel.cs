/*
 * View model with no properties of its own. Its InitStaticProperties override just calls the base
 * version.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.PresenceSimulation
{
    public class PresenceSimulationViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public PresenceSimulationViewModel() { }
    }
}
