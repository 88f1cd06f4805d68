/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.EspaXHost
{
    public class EspaXHostViewModel : InvisibleComponentViewModel
    {
        public EspaXHostViewModel() { }
    }
}
