/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Tesla
{
    public class TeslaViewModel : InvisibleComponentViewModel
    {
        public TeslaViewModel() { }
    }
}
