/*
 * Declares an invisible-component view model that inherits its base behaviour unchanged.
 */
namespace Sydefen.ComponentProvider.ViewModelInvisible.GardenaNew
{
    public class GardenaNewViewModel : InvisibleComponentViewModel
    {

    }
}
