/*
 * Declares an invisible-component view model that inherits its base behaviour unchanged.
 */
namespace Sydefen.ComponentProvider.ViewModelInvisible.Husqvarna
{
    public class HusqvarnaViewModel : InvisibleComponentViewModel
    {

    }
}
