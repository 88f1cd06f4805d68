/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.SIB
{
    public class SIBViewModel : InvisibleComponentViewModel
    {
        public SIBViewModel() { }
    }
}
