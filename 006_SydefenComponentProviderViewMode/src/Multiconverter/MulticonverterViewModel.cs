/*
 * View model whose initialisation and dispose overrides only call their base versions. All
 * behaviour is therefore inherited from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Multiconverter
{
    public class MulticonverterViewModel : InvisibleComponentViewModel
    {
        public MulticonverterViewModel() : base() { }
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public override void Dispose()
        {
            base.Dispose();
        }
     
    }
}
