/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.PhillipsHue
{
    public class PhillipsHueViewModel : InvisibleComponentViewModel
    {
        public PhillipsHueViewModel() { }
    }
}
