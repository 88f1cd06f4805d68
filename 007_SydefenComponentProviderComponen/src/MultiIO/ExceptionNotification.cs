/*
 * Callback carrying a single exception, used by
 * MultiIONetworkBinaryReceiver.OnExceptionInReceiveThread.
 */
using System;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public delegate void ExceptionNotification(Exception exc);
}
