/*
 * Declares a view model for an invisible component whose property setup only calls the base
 * InitStaticProperties.
 */
namespace Sydefen.ComponentProvider.ViewModelInvisible.ChargeStationBridge
{
    public class ChargeStationBridgeViewModel : InvisibleComponentViewModel
    {

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        #region Properties
        #endregion
    }


}
