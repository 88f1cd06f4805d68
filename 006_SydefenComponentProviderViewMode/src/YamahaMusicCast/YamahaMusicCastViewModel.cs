/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.YamahaMusicCast
{
    public class YamahaMusicCastViewModel : InvisibleComponentViewModel
    {
        public YamahaMusicCastViewModel() { }
    }
}
