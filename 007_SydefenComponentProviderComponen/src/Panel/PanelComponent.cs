/*
 * Builds the panel's state packet from its ID and visibility only, fresh on each request and
 * whatever the client ID.
 */
using Sydefen.DataPackets;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.Panel
{
    public class PanelComponent : SydefenVisibleComponent
    {
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            SydefenDataPacket tcdp = new SydefenDataPacket(ID);

            SetVisibility(tcdp);
            return tcdp;
        }

    }
}
