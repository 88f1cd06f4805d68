/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.MaximumMonitor
{
    public class MaximumMonitorViewModel : InvisibleComponentViewModel
    {
        public MaximumMonitorViewModel() { }
    }
}
