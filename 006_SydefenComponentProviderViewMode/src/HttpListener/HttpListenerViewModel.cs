/*
 * View model adding nothing to the shared invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.HttpListener
{
    public class HttpListenerViewModel : InvisibleComponentViewModel
    {
        public HttpListenerViewModel() { }
    }
}
