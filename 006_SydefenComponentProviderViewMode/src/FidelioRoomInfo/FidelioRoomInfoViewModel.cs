/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.FidelioRoomInfo
{
    public class FidelioRoomInfoViewModel : InvisibleComponentViewModel
    {
        public FidelioRoomInfoViewModel() { }
    }
}
