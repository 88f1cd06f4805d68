using System.Net.Sockets;

namespace Sydefen.CYTEZA
{
	/// <summary>
	/// Sub-class of UDPClient which supports modification of the underlying socket multicast options.
	/// </summary>
	public class ConfigurableUdpClient : UdpClient
	{
		public ConfigurableUdpClient()
		{
		}

		/// <summary>
		/// Sets an int-based IP-level option for the underlying socket.
		/// </summary>
		/// <param name="optionLevel">The level of the socket option e.g. IPPROTO_IP</param>
		/// <param name="optionName">The name of the socket option e.g. IP_MULTICAST_TTL</param>
		/// <param name="optionValue">The option value e.g. multicast TTL to assign</param>
		public void SetSocketOption(SocketOptionLevel optionLevel, SocketOptionName optionName, int optionValue)
		{
			// Applies directly to the underlying Socket, for example the multicast TTL; socket
			// errors for unsupported options propagate.
			this.Client.SetSocketOption(optionLevel, optionName, optionValue);
		}
	}
}
