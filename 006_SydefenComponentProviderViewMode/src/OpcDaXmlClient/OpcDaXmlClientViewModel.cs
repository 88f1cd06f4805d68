/*
 * View model with no properties of its own. InitStaticProperties simply calls the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.OpcDaXmlClient
{
    public class OpcDaXmlClientViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public OpcDaXmlClientViewModel() { }
    }
}
