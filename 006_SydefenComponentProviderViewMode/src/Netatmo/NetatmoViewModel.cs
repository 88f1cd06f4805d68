/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Netatmo
{
    public class NetatmoViewModel : InvisibleComponentViewModel
    {
        public NetatmoViewModel() { }
    }
}
