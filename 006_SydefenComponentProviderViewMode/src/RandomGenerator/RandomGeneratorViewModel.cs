/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.RandomGenerator
{
    public class RandomGeneratorViewModel : InvisibleComponentViewModel
    {
        public RandomGeneratorViewModel() { }
    }
}
