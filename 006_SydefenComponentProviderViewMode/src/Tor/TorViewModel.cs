/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Tor
{
    public class TorViewModel : InvisibleComponentViewModel
    {
        public TorViewModel() { }
    }
}
