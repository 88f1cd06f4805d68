/*
 * Answers a live-value request with a data packet that carries only the component's ID and its
 * visibility, and sets HasTextColorSp when the component is constructed.
 */
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.DataPackets.AnalogClock;
using Sydefen.Component.Communication;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.AnalogClock
{
	/// <summary>
	/// Analog clock component.
	/// </summary>
	public class AnalogClockComponent : SydefenVisibleComponent
	{
#region const/dest
		 
		public AnalogClockComponent()
		{
			HasTextColorSp = true;
		}
#endregion

#region data communication

		public override SydefenDataPacket GetActualValue(int ClientId)
		{
			var DataPacket = new SydefenDataPacket(ID);
			SetVisibility(DataPacket);
			return DataPacket;
		}
#endregion

	}
}
