/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.CanBus
{
    public class CanBusViewModel : InvisibleComponentViewModel
    {
        public CanBusViewModel() { }
    }
}
