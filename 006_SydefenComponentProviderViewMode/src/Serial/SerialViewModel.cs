/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Serial
{
    public class SerialViewModel : InvisibleComponentViewModel
    {
        public SerialViewModel() { }
    }
}
