/*
 * Hands out a new transport object on each call from one eagerly created shared instance. TCP
 * calls return MultiIOTcpSenderReceiver and UDP calls return MultiIOUdpSenderReceiver, so each
 * sender can also serve as a binary receiver, which the proxies' casts rely on.
 */
namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public class MultiIOTransportFactory
	{
		private static MultiIOTransportFactory _factory = new MultiIOTransportFactory();

		public static MultiIOTransportFactory Singleton 
		{
			get { return _factory; }
		}

		private MultiIOTransportFactory()
		{
		}

		public MultiIOTcpSender CreateTcpSender()
		{
			return new MultiIOTcpSenderReceiver();
		}

		public MultiIOUdpSender CreateUdpSender()
		{
			return new MultiIOUdpSenderReceiver();
		}

		public MultiIONetworkBinaryReceiver CreateTcpBinaryReceiver()
		{
			return new MultiIOTcpSenderReceiver();
		}

		public MultiIONetworkBinaryReceiver CreateUdpBinaryReceiver()
		{
			return new MultiIOUdpSenderReceiver();
		}
	}
}
