/*
 * TCP client contract: connect to a destination, either alone or from a given local endpoint, then
 * send and receive through caller-supplied byte buffers, with a settable receive timeout and a
 * Connected flag.
 */
using System;
using System.Net;
using System.Net.Sockets;


namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public interface MultiIOTcpSender
	{
		int TimeoutReceive { get; set; }
		IPEndPoint SrcIpPort
		{
			get;
		}
		IPEndPoint DestIpPort
		{
			get;
		}
		bool Connected { get; }
		void Connect(IPEndPoint DestIpPort);
		void Connect(IPEndPoint SrcIpPort, IPEndPoint DestIpPort);
		void Close();
		int Send(Byte[] bData, int nBytesToSend);
		int Receive(Byte[] bData);
		int Receive(Byte[] bData, int nMaxBytesToread);
	}
}
