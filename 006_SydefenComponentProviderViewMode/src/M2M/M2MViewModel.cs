/*
 * View model whose only override, InitStaticProperties, just calls the base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.M2M
{
    public class M2MViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public M2MViewModel() { }
    }
}
