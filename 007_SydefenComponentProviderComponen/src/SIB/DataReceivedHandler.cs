/*
 * Callback delivering a single byte, raised by LayerSerialInterface through OnDataReceived.
 */
using System;

namespace Sydefen.ComponentProvider.Components.SIB
{
	public delegate void DataReceivedHandler(Byte b);
}
