/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Keba
{
    public class KebaViewModel : InvisibleComponentViewModel
    {
        public KebaViewModel() { }
    }
}
