/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.BacNetClient
{
    public class BacNetClientViewModel : InvisibleComponentViewModel
    {
        public BacNetClientViewModel() { }
    }
}
