/*
 * View model with no members of its own beyond the invisible component base.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Fidelio
{
    public class FidelioViewModel : InvisibleComponentViewModel
    {
        public FidelioViewModel() { }
    }
}
