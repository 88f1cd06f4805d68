using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sydefen.CYTEZA.Eibnet;

namespace CYTEZA.Tests
{
	/// <summary>
	/// A KNXnet/IP tunnelling gateway on 127.0.0.1 for the tests: answers a connect request with
	/// the given status (channel 7, individual address 1.1.250), acknowledges tunnelling requests
	/// and keeps their cEMI frames, answers connection state and disconnect requests. One UDP
	/// socket serves as control and data endpoint.
	/// </summary>
	internal sealed class TunnelingPeer : IDisposable
	{
		public const byte ChannelId = 7;
		public const ushort GatewayIndividualAddress = 0x11FA;

		private readonly UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
		private readonly Thread thread;
		private readonly byte connectStatus;
		private volatile bool stop;

		public readonly List<CTunnelingRequestBody> TunnelingRequests = new List<CTunnelingRequestBody>();
		public readonly Semaphore TunnelingRequestReceived = new Semaphore(0, int.MaxValue);

		public TunnelingPeer(byte connectStatus)
		{
			this.connectStatus = connectStatus;
			udp.Client.ReceiveTimeout = 200;
			thread = new Thread(Run) { IsBackground = true };
			thread.Start();
		}

		public IPEndPoint EndPoint
		{
			get { return (IPEndPoint)udp.Client.LocalEndPoint; }
		}

		private void Run()
		{
			while (!stop)
			{
				IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
				byte[] packet;
				try
				{
					packet = udp.Receive(ref from);
				}
				catch (SocketException)
				{
					continue;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				CEibnetIpMsg msg = new CEibnetIpMsg(packet);
				switch (((CEibnetIpMsgHeader10)msg.Header).ServiceType)
				{
					case SvcType.ServiceTypeConnectRequest:
						CConnectRequestBody creq = (CConnectRequestBody)msg.Body;
						CConnectResponse cresp = new CConnectResponse();
						cresp.Body.ChannelId = ChannelId;
						cresp.Body.Status = connectStatus;
						cresp.Body.DataEndpoint = new CIpv4Hpai(EndPoint.Address, EndPoint.Port);
						((CTunnelingCrd)cresp.Body.ResponseData).IndAddress = GatewayIndividualAddress;
						Send(cresp, creq.ControlEndpoint);
						break;
					case SvcType.ServiceTypeTunnelingRequest:
						CTunnelingRequestBody treq = (CTunnelingRequestBody)msg.Body;
						CTunnelingAck ack = new CTunnelingAck();
						ack.Body.ConnectionHeader.CommunicationChannelId = treq.ConnectionHeader.CommunicationChannelId;
						ack.Body.ConnectionHeader.SequenceCounter = treq.ConnectionHeader.SequenceCounter;
						udp.Send(ack.ToProtocolRep(), ack.GetSize(0), from);
						lock (TunnelingRequests)
						{
							TunnelingRequests.Add(treq);
						}
						TunnelingRequestReceived.Release();
						break;
					case SvcType.ServiceTypeDisconnectRequest:
						CDisconnectRequestBody dreq = (CDisconnectRequestBody)msg.Body;
						CDisconnectResponse dresp = new CDisconnectResponse();
						dresp.Body.ChannelId = dreq.ChannelId;
						Send(dresp, dreq.ControlEndpoint);
						break;
				}
			}
		}

		private void Send(CEibnetIpMsg msg, CIpv4Hpai to)
		{
			byte[] data = msg.ToProtocolRep();
			udp.Send(data, data.Length, new IPEndPoint(to.IpAddress, to.PortNumber));
		}

		public void Dispose()
		{
			stop = true;
			thread.Join(1000);
			udp.Close();
		}
	}
}
