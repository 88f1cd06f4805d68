/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.FrogBlue
{
    public class FrogBlueViewModel : InvisibleComponentViewModel
    {
        public FrogBlueViewModel() { }
    }
}
