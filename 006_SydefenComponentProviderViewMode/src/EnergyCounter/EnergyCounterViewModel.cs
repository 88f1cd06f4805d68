/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.EnergyCounter
{
    public class EnergyCounterViewModel : InvisibleComponentViewModel
    {
        public EnergyCounterViewModel() { }
    }
}
