/*
 * View model with no members of its own beyond the invisible base.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Koubachi
{
    public class KoubachiViewModel : InvisibleComponentViewModel
    {
        public KoubachiViewModel() { }
    }
}
