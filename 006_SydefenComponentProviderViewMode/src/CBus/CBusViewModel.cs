/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.CBus
{
    public class CBusViewModel : InvisibleComponentViewModel
    {
        public CBusViewModel() { }
    }
}
