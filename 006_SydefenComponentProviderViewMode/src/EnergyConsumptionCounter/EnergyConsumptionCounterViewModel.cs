/*
 * Energy consumption counter view model with no members beyond its invisible component base.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
namespace Sydefen.ComponentProvider.ViewModelInvisible.EnergyConsumptionCounter
{
    public class EnergyConsumptionCounterViewModel : InvisibleComponentViewModel
    {
        public EnergyConsumptionCounterViewModel() { }
    }
}
