/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Dali
{
    public class DaliViewModel : InvisibleComponentViewModel
    {
        public DaliViewModel() { }
    }
}
