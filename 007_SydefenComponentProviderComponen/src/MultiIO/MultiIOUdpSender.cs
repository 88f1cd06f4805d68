/*
 * UDP socket contract: bind to a local endpoint, join or leave a multicast group, send to any
 * remote host, and receive a datagram.
 */
using System.Net;
using System.Net.Sockets;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public interface MultiIOUdpSender
	{
		IPEndPoint SrcIpPort
		{
			get;
		}
		void Bind(IPEndPoint SrcIpPort);
		void AddMulticastMembership(IPAddress Address);
		void DropMulticastMembership();
		void Close();
		int SendTo(byte[] bData, int nBytesToSend, IPEndPoint RemoteHost);
		/// <summary>
		/// RemoteIpPort is passed by ref so the implementation can hand the remote endpoint back to
		/// the caller.
		/// </summary>
		byte[] Receive(ref IPEndPoint RemoteIpPort);
	}
}
