/*
 * Callback carrying only a response and no request, used by MultiIOHandlerIP.OnIncomingData.
 */
using Sydefen.Definitions.MultiIO;
namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public delegate void OnIncomingDataHandlerDelegate(IMultiIOResponseIP Response);
}
