/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.EnOcean
{
    public class EnOceanViewModel : InvisibleComponentViewModel
    {
        public EnOceanViewModel() { }
    }
}
