/*
 * Visible component whose value is a data packet tagged with its component ID, holding only the
 * visibility state written by SetVisibility.
 */
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;

namespace Sydefen.ComponentProvider.Components.FlipDateTimeDisplay
{
    public class FlipDateTimeDisplay : SydefenVisibleComponent
    {
        public FlipDateTimeDisplay() : base()
        {
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            SydefenDataPacket Result = new SydefenDataPacket(base.ID);

            SetVisibility(Result);

            return Result;
        }
    }
}
