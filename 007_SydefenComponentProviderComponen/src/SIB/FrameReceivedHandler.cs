/*
 * Callback signature delivering a frame as a string rather than as bytes.
 */
namespace Sydefen.ComponentProvider.Components.SIB
{
	public delegate void FrameReceivedHandler(string frame);
}
