/*
 * Declares an invisible-component view model that inherits its base behaviour unchanged.
 */
namespace Sydefen.ComponentProvider.ViewModelInvisible.InfluxDbWriter
{
    public class InfluxDbWriterViewModel : InvisibleComponentViewModel
    {

    }
}
