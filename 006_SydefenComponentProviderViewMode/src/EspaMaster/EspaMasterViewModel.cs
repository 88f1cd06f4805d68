/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.EspaMaster
{
    public class EspaMasterViewModel : InvisibleComponentViewModel
    {
        public EspaMasterViewModel() { }
    }
}
