/*
 * Declares an invisible-component view model that inherits its base behaviour unchanged.
 */
namespace Sydefen.ComponentProvider.ViewModelInvisible.DLMv2
{
    public class DLMv2ViewModel : InvisibleComponentViewModel
    {

    }
}
