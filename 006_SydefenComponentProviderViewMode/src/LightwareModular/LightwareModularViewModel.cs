/*
 * Declares a view model for an invisible component whose property setup only calls the base
 * InitStaticProperties.
 */
namespace Sydefen.ComponentProvider.ViewModelInvisible.LightwareModular
{
    public class LightwareModularViewModel : InvisibleComponentViewModel
    {

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        #region Properties
        #endregion
    }


}
