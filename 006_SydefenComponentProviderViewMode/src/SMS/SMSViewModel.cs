/*
 * View model whose only override, InitStaticProperties, just calls the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.SMS
{
    public class SMSViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public SMSViewModel() { }
    }
}
