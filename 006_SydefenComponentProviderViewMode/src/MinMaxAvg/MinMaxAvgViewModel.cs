/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.MinMaxAvg
{
    public class MinMaxAvgViewModel : InvisibleComponentViewModel
    {
        public MinMaxAvgViewModel() { }
    }
}
