/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ZigbeeLightLink
{
    public class ZigbeeLightLinkViewModel : InvisibleComponentViewModel
    {
        public ZigbeeLightLinkViewModel() { }
    }
}
