/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.DLM
{
    public class DLMViewModel : InvisibleComponentViewModel
    {
        public DLMViewModel() { }
    }
}
