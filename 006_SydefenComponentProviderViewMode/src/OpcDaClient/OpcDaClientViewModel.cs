/*
 * View model whose InitStaticProperties override only forwards to the base implementation.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.OpcDaClient
{
    public class OpcDaClientViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public OpcDaClientViewModel() { }
    }
}
