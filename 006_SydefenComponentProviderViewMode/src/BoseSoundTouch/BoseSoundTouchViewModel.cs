/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.BoseSoundTouch
{
    public class BoseSoundTouchViewModel : InvisibleComponentViewModel
    {
        public BoseSoundTouchViewModel() { }
    }
}
