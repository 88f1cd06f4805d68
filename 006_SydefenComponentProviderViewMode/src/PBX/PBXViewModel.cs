/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.PBX
{
    public class PBXViewModel : InvisibleComponentViewModel
    {
        public PBXViewModel() { }
    }
}
