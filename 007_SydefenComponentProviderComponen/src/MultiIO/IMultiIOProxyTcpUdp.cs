/*
 * Socket proxy contract built on IProxyIP: Send and Receive overloads with explicit source and
 * destination endpoints, an asynchronous receive mode reported through OnAsyncDataReceived, and
 * joining or dropping multicast membership.
 */
using System.Net;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public interface IMultiIOProxyTcpUdp : IProxyIP
	{
		bool ReceiveAsync { get; set; }
		event AsyncDataReceivedDelegate OnAsyncDataReceived;
		void EstablishConnectionAndStartAsyncReceive(IPEndPoint SrcIpPort, IPEndPoint DestIpPort);
		int Send(byte[] bData, int nBytesToSend, IPEndPoint DestIpPort);
		int Send(byte[] bData, int nBytesToSend, IPEndPoint SrcIpPort, IPEndPoint DestIpPort);
		/// <summary>
		/// DestIpPort is passed by ref, so an implementation can write an endpoint back to the
		/// caller.
		/// </summary>
		int Receive(byte[] bData, IPEndPoint SrcIpPort, ref IPEndPoint DestIpPort);
		int Receive(byte[] bData, int nMaxBytesToRead, IPEndPoint SrcIpPort, ref IPEndPoint DestIpPort);
		void AddMulticastMembership(IPEndPoint SrcIpAddress, IPAddress McastAddress);
		void DropMulticastMembership(IPEndPoint SrcIpAddress);
	}
}
