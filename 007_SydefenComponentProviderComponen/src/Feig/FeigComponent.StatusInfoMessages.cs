/*
 * Sends messages to the Debug property and, when traceLog is set, to the error trace; verboseOnly
 * messages are dropped unless Verbose is on.
 */
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent
	{
		#region Connection Status Info
		private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
		{
			if (!verboseOnly || this.Verbose)
			{
				string finalMessage = message;
				if (this._spOutDebug != null)
					this._spOutDebug.SendValue(finalMessage);
				if (traceLog)
					SimpleTrace.Error("Feig: " + message);
			}
		}
		private void ProcessData(string receivedString)
		{
		}
		#endregion
	}
}
