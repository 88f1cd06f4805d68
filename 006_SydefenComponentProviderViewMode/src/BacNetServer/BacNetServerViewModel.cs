/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.BacNetServer
{
    public class BacNetServerViewModel : InvisibleComponentViewModel
    {
        public BacNetServerViewModel() { }
    }
}
