/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.PrayTimer
{
    public class PrayTimerViewModel : InvisibleComponentViewModel
    {
        public PrayTimerViewModel() { }
    }
}
