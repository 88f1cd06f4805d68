/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.DigitalStrom
{
    public class DigitalStromViewModel : InvisibleComponentViewModel
    {
        public DigitalStromViewModel() { }
    }
}
