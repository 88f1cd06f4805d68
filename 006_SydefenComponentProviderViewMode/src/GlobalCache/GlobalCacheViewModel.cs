/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.GlobalCache
{
    public class GlobalCacheViewModel : InvisibleComponentViewModel
    {
        public GlobalCacheViewModel() { }
    }
}
