/*
 * A button component with ButtonComponent's static properties minus the Wertanzeige shared
 * property, and with the text colour shared property switched off in its constructor.
 */
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.ComponentProvider.Components.Button;
using Sydefen.ComponentModel.Facade;


namespace Sydefen.ComponentProvider.Components.PolygonButton
{
    public class PolygonButtonComponent : ButtonComponent
    {

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // The base call must run first so that the property exists before it is removed.
            this.SharedProperties.RemoveSharedProperty(base.Wertanzeige);
        }

        public PolygonButtonComponent()
        {
            this.HasTextColorSp = false;

        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            SydefenDataPacket dpack = base.GetActualValue(ClientId);
            return dpack;
        }

    }
}
