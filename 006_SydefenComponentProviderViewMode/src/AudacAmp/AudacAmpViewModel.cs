/*
 * Declares an invisible-component view model that inherits its base behaviour unchanged.
 */
namespace Sydefen.ComponentProvider.ViewModelInvisible.AudacAmp
{
    public class AudacAmpViewModel : InvisibleComponentViewModel
    {

    }
}
