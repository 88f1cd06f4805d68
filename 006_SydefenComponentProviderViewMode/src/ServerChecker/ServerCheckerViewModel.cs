/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ServerChecker
{
    public class ServerCheckerViewModel : InvisibleComponentViewModel
    {
        public ServerCheckerViewModel() { }
    }
}
