/*
 * Declares a view model for an invisible component; its property setup does nothing beyond calling
 * the base InitStaticProperties.
 */
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ViewModelInvisible.PlazaShading
{
    public class PlazaShadingViewModel : InvisibleComponentViewModel
    {

        public override void InitStaticProperties()
        {           
            base.InitStaticProperties();
        }
        #region Properties
        #endregion
    }


}
