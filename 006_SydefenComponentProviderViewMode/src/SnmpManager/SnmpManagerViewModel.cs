/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.SnmpManager
{
    public class SnmpManagerViewModel : InvisibleComponentViewModel
    {
        public SnmpManagerViewModel() { }
    }
}
