/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Rapix
{
    public class RapixViewModel : InvisibleComponentViewModel
    {
        public RapixViewModel() { }
    }
}
