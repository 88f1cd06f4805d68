/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.IRTrans
{
    public class IRTransViewModel : InvisibleComponentViewModel
    {
        public IRTransViewModel() { }
    }
}
