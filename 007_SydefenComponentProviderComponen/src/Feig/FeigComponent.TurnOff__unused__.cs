/*
 * Turning off starts a complete CleanUp on a background task and calls the base TurnOff without
 * waiting for it.
 */
using System.Threading.Tasks;


namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent
	{
		#region Transport Layer Activation / Deactivation
		public override void TurnOff()
		{
			Task.Factory.StartNew(() => this.CleanUp(true, true));
			base.TurnOff();
		}
		#endregion
	}
}
