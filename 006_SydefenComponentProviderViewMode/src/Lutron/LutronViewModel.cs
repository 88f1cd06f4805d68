/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Lutron
{
    public class LutronViewModel : InvisibleComponentViewModel
    {
        public LutronViewModel() { }
    }
}
