/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.FaultManager
{
    public class FaultManagerViewModel : InvisibleComponentViewModel
    {
        public FaultManagerViewModel() { }
    }
}
