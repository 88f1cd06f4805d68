/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.HttpClient
{
    public class HttpClientViewModel : InvisibleComponentViewModel
    {
        public HttpClientViewModel() { }
    }
}
