/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.FolderWatchFtp
{
    public class FolderWatchFtpViewModel : InvisibleComponentViewModel
    {
        public FolderWatchFtpViewModel() { }
    }
}
