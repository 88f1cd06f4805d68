/*
 * Callback pairing a request with an exception; MultiIOHandlerIP uses it for both OnTimeout and
 * OnError.
 */
using System;
using Sydefen.Definitions.MultiIO;
namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public delegate void ErrorHandlerDelegate(IMultiIORequestIP Request, Exception Error);
}
