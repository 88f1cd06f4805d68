/*
 * Receiver contract with a method to start its receive thread, a flag for whether that thread is
 * active, and events for data and thread exceptions.
 */
namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public interface MultiIONetworkBinaryReceiver
	{
		event IncomingBinaryData DataReceived;
		event ExceptionNotification OnExceptionInReceiveThread;
		void StartRecvThread();
		bool ReceiveThreadActive { get; }
	}
}
