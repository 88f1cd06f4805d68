/*
 * Declares an invisible-component view model that inherits its base behaviour unchanged.
 */
namespace Sydefen.ComponentProvider.ViewModelInvisible.TTNv2
{
    public class TTNv2ViewModel : InvisibleComponentViewModel
    {

    }
}
