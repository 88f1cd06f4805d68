/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Salto
{
    public class SaltoViewModel : InvisibleComponentViewModel
    {
        public SaltoViewModel() { }
    }
}
