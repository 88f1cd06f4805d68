/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.SnmpMibAgent
{
    public class SnmpMibAgentViewModel : InvisibleComponentViewModel
    {
        public SnmpMibAgentViewModel() { }
    }
}
