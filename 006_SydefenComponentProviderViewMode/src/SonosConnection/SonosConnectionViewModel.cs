/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.SonosConnection
{
    public class SonosConnectionViewModel : InvisibleComponentViewModel
    {
        public SonosConnectionViewModel() { }
    }
}
