/*
 * Holds the driver wrapper, the periodic check timer and the two debug switches set by the
 * DebugVerbose and DebugVerboseReaderStatus properties.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions;

using Sydefen.ComponentUtils.Feig;

using Sydefen.Definitions.Feig;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Calendar;




namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
	{
		#region Fields


		private Feig_Wrapper _Feig = null;
		private System.Timers.Timer _TimerCheck;

		private bool Verbose = false;
		private bool VerboseReaderStatus = false;

		public volatile bool _MessageReceived;
		#endregion



	}
}
