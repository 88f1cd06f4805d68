/*
 * View model whose InitStaticProperties override simply calls the base version.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Cim
{
    public class CimViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public CimViewModel() { }
    }
}
