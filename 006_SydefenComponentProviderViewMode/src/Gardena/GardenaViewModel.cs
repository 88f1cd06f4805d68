/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Gardena
{
    public class GardenaViewModel : InvisibleComponentViewModel
    {
        public GardenaViewModel() { }
    }
}
