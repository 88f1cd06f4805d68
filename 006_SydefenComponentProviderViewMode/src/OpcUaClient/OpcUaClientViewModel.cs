/*
 * View model registering no extra properties. Its InitStaticProperties override just calls the
 * base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.OpcUaClient
{
    public class OpcUaClientViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public OpcUaClientViewModel() { }
    }
}
