/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Loxone
{
    public class LoxoneViewModel : InvisibleComponentViewModel
    {
        public LoxoneViewModel() { }
    }
}
