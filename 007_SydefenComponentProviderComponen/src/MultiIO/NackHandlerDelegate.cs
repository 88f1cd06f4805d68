/*
 * NACK callback pairing a request with a NackType; NackType values start at 1, leaving 0 unnamed.
 */
using System;
using Sydefen.Definitions.MultiIO;
namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public enum NackType
	{

		NackReceived = 1,
		NotExpectedDataReceived = 2
	}
	public delegate void NackHandlerDelegate(IMultiIORequestIP Request, NackType Type);
}
