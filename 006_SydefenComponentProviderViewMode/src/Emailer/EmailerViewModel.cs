/*
 * View model whose only override, InitStaticProperties, just calls the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Emailer
{
    public class EmailerViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public EmailerViewModel() { }
    }
}
