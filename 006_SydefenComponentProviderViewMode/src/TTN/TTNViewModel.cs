/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.TTN
{
    public class TTNViewModel : InvisibleComponentViewModel
    {
        public TTNViewModel() { }
    }
}
