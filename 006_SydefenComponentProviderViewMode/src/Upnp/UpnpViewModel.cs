/*
 * View model whose only override, InitStaticProperties, just calls the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Upnp
{
    public class UpnpViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public UpnpViewModel() { }
    }
}
