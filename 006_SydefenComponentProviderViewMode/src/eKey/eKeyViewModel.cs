/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.eKey
{
    public class eKeyViewModel : InvisibleComponentViewModel
    {
        public eKeyViewModel() { }
    }
}
