/*
 * Sends and receives UDP datagrams through sender objects keyed only by their local source
 * endpoint, so one bound socket serves every destination and the destination is supplied on each
 * SendTo. GetConnection finds or creates and binds a sender, while receives and multicast drops
 * only look one up. With ReceiveAsync set, a newly bound sender also starts its receive thread and
 * forwards datagrams through OnAsyncDataReceived. Open must precede Send and Receive, and Close
 * closes and forgets all senders.
 */
using System;
using System.Collections;
using System.Net;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	/// <summary>
	/// Repraesentiert den UDP Transport auf Sockel-Ebene
	/// </summary>
	public class MultiIOProxyUdp : IMultiIOProxyTcpUdp, IProxyIP
	{
		#region IMultiIOProxyTcpUdp Implementierung Events

		public event AsyncDataReceivedDelegate OnAsyncDataReceived;

		#endregion

		#region IMultiIOProxyTcpUdp Implementierung Members

		private ArrayList _alConnections;
		private bool _bOpened;

		public bool ReceiveAsync
		{
			get { return _bReceiveAsync; }
			set { _bReceiveAsync = value; }
		}
		private bool _bReceiveAsync;
		
		#endregion

		#region IMultiIOProxyTcpUdp Implementierung Methods

		public MultiIOProxyUdp()
		{
			_alConnections = new ArrayList();
		}

		public void Open()
		{
			if (!_bOpened)
			{
				_bOpened = true;
				return;
			}
			throw new MultiIOProxyException("already opened");
		}

		public void Close()
		{
			MultiIOUdpSender con = null;
			IEnumerator enu = _alConnections.GetEnumerator();
			while(enu.MoveNext())
			{
				con = (MultiIOUdpSender)enu.Current;
				if (con != null)
				{
					con.Close();
				}
			}
			_alConnections.Clear();
			_bOpened = false;
		}
		
		public int Send(byte[] bData, int nBytesToSend, IPEndPoint DestIpPort)
		{
			int nSend = 0;
			if (bData == null ||  DestIpPort == null)
				throw new ArgumentNullException();

			if (_bOpened)
			{
				// A null source makes GetConnection create an unbound sender, without async
				// receive.
				MultiIOUdpSender con = GetConnection(null);
				nSend = con.SendTo(bData, nBytesToSend, DestIpPort);
			}
			else
			{
				throw new MultiIOProxyException("not opened");
			}
			return nSend;
		}

		public int Send(byte[] bData, int nBytesToSend, IPEndPoint SrcIpPort, IPEndPoint DestIpPort)
		{
			
			int nSend = 0;
			if (bData == null || SrcIpPort == null ||  DestIpPort == null)
				throw new ArgumentNullException();

			if (_bOpened)
			{
			    MultiIOUdpSender con = GetConnection(SrcIpPort);
				nSend = con.SendTo(bData, nBytesToSend, DestIpPort);
			}
			else
			{
				throw new MultiIOProxyException("not opened");
			}
			return nSend;
		}

		/// <summary>
		/// The datagram is cut to fit the buffer: 1500 bytes received into a 512-byte bData copies
		/// 512 and drops the rest. DestIpPort is passed by ref to the sender, which may replace it.
		/// </summary>
		public int Receive(byte[] bData, IPEndPoint SrcIpPort, ref IPEndPoint DestIpPort)
		{
			int nReceived = 0;

			if (bData == null || SrcIpPort == null || DestIpPort == null)
				throw new ArgumentNullException();

			if (_bOpened)
			{
				MultiIOUdpSender con = FindConnection(SrcIpPort);
				byte[] recvBytes = con.Receive(ref DestIpPort);
				nReceived = recvBytes.Length;
				if (bData.Length.CompareTo(recvBytes.Length) < 0)
				{
					nReceived = bData.Length;
				}
				Array.Copy(recvBytes, bData, nReceived);
			}
			else
			{
				throw new MultiIOProxyException("not opened");
			}
			return nReceived;
		}

		/// <summary>
		/// Copies at most nMaxBytesToRead bytes, for example 100 of a 300-byte datagram, so bData
		/// must be large enough for that count.
		/// </summary>
		public int Receive(byte[] bData, int nMaxBytesToRead, IPEndPoint SrcIpPort, ref IPEndPoint DestIpPort)
		{
			int nReceived = 0;

			if (bData == null || SrcIpPort == null || DestIpPort == null)
				throw new ArgumentNullException();

			if (_bOpened)
			{
				MultiIOUdpSender con = FindConnection(SrcIpPort);
				byte[] recvBytes = con.Receive(ref DestIpPort);
				nReceived = recvBytes.Length;
				if (nMaxBytesToRead.CompareTo(recvBytes.Length) < 0)
				{
					nReceived = nMaxBytesToRead;
				}
				Array.Copy(recvBytes, bData, nReceived);
			}
			else
			{
				throw new MultiIOProxyException("not opened");
			}
			return nReceived;
		}

		/// <summary>
		/// Creates and binds the sender for this source if none exists, then joins the group on it;
		/// this is not gated on Open.
		/// </summary>
		public void AddMulticastMembership(IPEndPoint SrcIpAddress, IPAddress McastAddress)
		{
			MultiIOUdpSender con = GetConnection(SrcIpAddress);
			if (con != null)
			{
				con.AddMulticastMembership(McastAddress);
			}
		}

		/// <summary>
		/// Only an existing sender is affected; without one this does nothing.
		/// </summary>
		public void DropMulticastMembership(IPEndPoint SrcIpAddress)
		{
			MultiIOUdpSender con = FindConnection(SrcIpAddress);
			if (con != null)
			{
				con.DropMulticastMembership();
			}
		}

		#endregion

		#region private Hilfs Methoden

		/// <summary>
		/// An existing sender is returned as found; a new one is bound before it is added to the
		/// list.
		/// </summary>
		private MultiIOUdpSender GetConnection(IPEndPoint SrcIpPort)
		{
			MultiIOUdpSender con = FindConnection(SrcIpPort);
			if (con == null)
			{
				con = MultiIOTransportFactory.Singleton.CreateUdpSender();
				EstablishConnection(con, SrcIpPort);
				_alConnections.Add(con);	
			}
			return con;
		}
		
		private MultiIOUdpSender FindConnection(IPEndPoint SrcIpPort)
		{
			MultiIOUdpSender FoundSeveredConnection = null;
			MultiIOUdpSender nextConnection = null;

			if (SrcIpPort == null)
			{
				SrcIpPort = new IPEndPoint(IPAddress.Any, 0); 
			}

			IEnumerator enu = _alConnections.GetEnumerator();
			while (enu.MoveNext())
			{
				nextConnection = (MultiIOUdpSender)enu.Current;
				if (nextConnection.SrcIpPort.Address.Equals(SrcIpPort.Address)
					&& nextConnection.SrcIpPort.Port==SrcIpPort.Port)
				{
					FoundSeveredConnection = nextConnection;
				}
			}
			return FoundSeveredConnection;
		}

		/// <summary>
		/// Without a source the sender stays unbound and no receive thread is started.
		/// </summary>
		private void EstablishConnection(MultiIOUdpSender con, IPEndPoint SrcIpPort)
		{
			if (SrcIpPort != null)
			{
				con.Bind(SrcIpPort);

				if (ReceiveAsync)
				{
					StartAsyncDataReceive(con as MultiIONetworkBinaryReceiver);
				}
			}
		}

		/// <summary>
		/// This is called only for senders just created by GetConnection, so each handler is added
		/// once.
		/// </summary>
		private void StartAsyncDataReceive(MultiIONetworkBinaryReceiver Receiver)
		{
			Receiver.DataReceived += new IncomingBinaryData(udpReceiver_DataReceived);
			if (!Receiver.ReceiveThreadActive)
			{
				Receiver.StartRecvThread();
			}
		}

		#endregion
		
		#region IMultiIOProxyTcpUdp Implementierung Members

		/// <summary>
		/// DestIpPort is ignored because UDP senders are keyed by source only.
		/// </summary>
		public void EstablishConnectionAndStartAsyncReceive(IPEndPoint SrcIpPort, IPEndPoint DestIpPort)
		{
			GetConnection(SrcIpPort);
		}
		#endregion

		private void udpReceiver_DataReceived(byte[] pData, IPEndPoint SrcIpPort, IPEndPoint RemoteHost)
		{
			if (OnAsyncDataReceived != null)
			{
				OnAsyncDataReceived(pData, pData.Length, SrcIpPort, RemoteHost);
			}
		}
	}
}
