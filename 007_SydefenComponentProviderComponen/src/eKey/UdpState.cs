/*
 * Holds a UdpClient and an IPEndPoint together in one object.
 */
using System.Net.Sockets;
using System.Net;

namespace Sydefen.ComponentProvider.Components.eKey
{
	public class UdpState
	{
		public UdpClient UdpClient;
		public IPEndPoint EndPoint;
	}
}
