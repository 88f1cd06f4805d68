/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Sequence
{
    public class SequenceViewModel : InvisibleComponentViewModel
    {
        public SequenceViewModel() { }
    }
}
