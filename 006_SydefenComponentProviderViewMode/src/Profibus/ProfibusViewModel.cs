/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Profibus
{
    public class ProfibusViewModel : InvisibleComponentViewModel
    {
        public ProfibusViewModel() { }
    }
}
