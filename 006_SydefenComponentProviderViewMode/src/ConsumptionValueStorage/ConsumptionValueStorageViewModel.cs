/*
 * View model with no members beyond the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ConsumptionValueStorage
{
    public class ConsumptionValueStorageViewModel : InvisibleComponentViewModel
    {
        public ConsumptionValueStorageViewModel() { }
    }
}
