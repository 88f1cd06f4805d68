/*
 * Declares a view model for an invisible component whose property setup only calls the base
 * InitStaticProperties.
 */
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ViewModelInvisible.FTConnect
{
    public class FTConnectViewModel : InvisibleComponentViewModel
    {

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        #region Properties
        #endregion
    }


}
