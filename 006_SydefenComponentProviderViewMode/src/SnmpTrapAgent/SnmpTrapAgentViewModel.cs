/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.SnmpTrapAgent
{
    public class SnmpTrapAgentViewModel : InvisibleComponentViewModel
    {
        public SnmpTrapAgentViewModel() { }
    }
}
