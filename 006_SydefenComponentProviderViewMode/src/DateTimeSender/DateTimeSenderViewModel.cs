/*
 * View model whose InitStaticProperties override only forwards to the base implementation.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.DateTimeSender
{
    public class DateTimeSenderViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public DateTimeSenderViewModel() { }
    }
}
