/*
 * Callback delivering a byte array, unlike the single byte passed to DataReceivedHandler.
 */
using System;

namespace Sydefen.ComponentProvider.Components.SIB
{
	public delegate void FT12FrameReceivedHandler(Byte[] data);
}
