/*
 * View model with no properties of its own. Its InitStaticProperties override just calls the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.LastTimeValueReceived
{
    public class LastTimeValueReceivedViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public LastTimeValueReceivedViewModel() { }
    }
}
