/*
 * View model with no properties of its own. Its InitStaticProperties override just calls the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.DateTimeReceiver
{
    public class DateTimeReceiverViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public DateTimeReceiverViewModel() { }
    }
}
