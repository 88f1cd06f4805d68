/*
 * Empty view model that inherits everything from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.JsonXmlNodes
{
    public class JsonXmlNodesViewModel : InvisibleComponentViewModel
    {
        public JsonXmlNodesViewModel() { }
    }
}
