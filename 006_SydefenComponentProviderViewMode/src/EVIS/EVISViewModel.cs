/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.EVIS
{
    public class EVISViewModel : InvisibleComponentViewModel
    {
        public EVISViewModel() { }
    }
}
