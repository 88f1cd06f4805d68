/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ZWave
{
    public class ZWaveViewModel : InvisibleComponentViewModel
    {
        public ZWaveViewModel() { }
    }
}
