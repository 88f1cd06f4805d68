/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.EspaSlave
{
    public class EspaSlaveViewModel : InvisibleComponentViewModel
    {
        public EspaSlaveViewModel() { }
    }
}
