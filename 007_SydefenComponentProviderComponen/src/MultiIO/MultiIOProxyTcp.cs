/*
 * Sends and receives over TCP by keeping a list of connected sender objects from the transport
 * factory, each tied to a source/destination pair. Send looks up or creates a connection through
 * GetConnection and reconnects one that has dropped, while Receive only looks up an existing one
 * through FindConnection. When ReceiveAsync is set, each new or re-established connection starts
 * its background receive thread, and its data is forwarded through OnAsyncDataReceived. Open must
 * precede Send and Receive, and Close closes and forgets every connection. Multicast calls are
 * rejected.
 */
using System;
using System.Collections;
using System.Net;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	/// <summary>
	/// Repraesentiert den TCP Transport auf Sockel-Ebene
	/// </summary>
	public class MultiIOProxyTcp : IMultiIOProxyTcpUdp, IProxyIP
	{
		#region IMultiIOProxyTcpUdp Implementierung Events

		public event AsyncDataReceivedDelegate OnAsyncDataReceived;

		#endregion

		#region IMultiIOProxyTcpUdp Implementierung Members

		/// <summary>
		/// Connections are kept in insertion order; the two-endpoint lookup returns the last match,
		/// so a later connection to the same endpoint shadows an earlier one.
		/// </summary>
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

		public MultiIOProxyTcp()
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
			MultiIOTcpSender con = null;
			IEnumerator enu = _alConnections.GetEnumerator();
			while(enu.MoveNext())
			{
				con = (MultiIOTcpSender)enu.Current;
				if (con != null)
				{
					con.Close();
				}
			}
			_alConnections.Clear();
			_bOpened = false;
		}

		private IPAddress _IpZero = new IPAddress(0);

		public void AddMulticastMembership(IPEndPoint SrcIpAddress, IPAddress McastAddress)
		{
			// weil TCP hat kein Multicast
			throw new NotSupportedException();
		}

		public void DropMulticastMembership(IPEndPoint SrcIpAddress)
		{
			// weil TCP hat kein Multicast
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Without a source the connection is looked up by destination only. The result is the
		/// count the sender reports as sent, which is 0 when its socket is not connected.
		/// </summary>
		public int Send(byte[] bData, int nBytesToSend, IPEndPoint DestIpPort)
		{
			int nSend = 0;
			if (bData == null || DestIpPort == null)
				throw new ArgumentNullException();

			if (_bOpened)
			{
				MultiIOTcpSender con = GetConnection(null, DestIpPort);
				nSend = con.Send(bData, nBytesToSend);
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
			if (bData == null || SrcIpPort == null || DestIpPort == null)
				throw new ArgumentNullException();

			if (_bOpened)
			{
				MultiIOTcpSender con = GetConnection(SrcIpPort, DestIpPort);
				nSend = con.Send(bData, nBytesToSend);
			}
			else
			{
				throw new MultiIOProxyException("not opened");
			}
			return nSend;
		}

		/// <summary>
		/// Unlike Send, Receive never creates a connection; it uses one opened earlier by Send or
		/// EstablishConnectionAndStartAsyncReceive. DestIpPort is passed by ref but not reassigned
		/// here.
		/// </summary>
		public int Receive(byte[] bData, IPEndPoint SrcIpPort, ref IPEndPoint DestIpPort)
		{
			int nReceived = 0;

			if (bData == null || SrcIpPort == null || DestIpPort == null)
				throw new ArgumentNullException();

			if (_bOpened)
			{
				MultiIOTcpSender con = FindConnection(SrcIpPort, DestIpPort);
				nReceived = con.Receive(bData);
			}
			else
			{
				throw new MultiIOProxyException("not opened");
			}
			return nReceived;
		}

		public int Receive(byte[] bData, int nMaxBytesToRead, IPEndPoint SrcIpPort, ref IPEndPoint DestIpPort)
		{
			int nReceived = 0;

			if (bData == null || SrcIpPort == null || DestIpPort == null)
				throw new ArgumentNullException();

			if (_bOpened)
			{
				MultiIOTcpSender con = FindConnection(SrcIpPort, DestIpPort);
				nReceived = con.Receive(bData, nMaxBytesToRead);
			}
			else
			{
				throw new MultiIOProxyException("not opened");
			}
			return nReceived;
		}

		#endregion

		#region private Hilfs Methoden

		/// <summary>
		/// A dropped connection is closed and reconnected in place, so it keeps its list entry. An
		/// unknown pair gets a new sender that is connected before it is added, so a connect that
		/// throws leaves the list unchanged.
		/// </summary>
		private MultiIOTcpSender GetConnection(IPEndPoint SrcIpPort, IPEndPoint DestIpPort)
		{
			MultiIOTcpSender con = FindConnection(SrcIpPort, DestIpPort);
			if (con != null)
			{
				if(!con.Connected)
				{
					con.Close();
					EstablishConnection(con, SrcIpPort, DestIpPort);
				}
			}
			else
			{
				con = MultiIOTransportFactory.Singleton.CreateTcpSender();
				EstablishConnection(con, SrcIpPort, DestIpPort);
				_alConnections.Add(con);	
			}
			return con;
		}
		
		private MultiIOTcpSender FindConnection(IPEndPoint SrcIpPort, IPEndPoint DestIpPort)
		{
			MultiIOTcpSender FoundSeveredConnection = null;
			MultiIOTcpSender nextConnection = null;
			IEnumerator enu = _alConnections.GetEnumerator();

			// wenn ein Src-Port angegeben ist, wird soll auchder source port stimmen, ansonsten wird die letzte Verbindung zur angegebenen Server-IP-Addresse zurueckgegeben
			if (SrcIpPort != null && (!SrcIpPort.Address.Equals(_IpZero) || SrcIpPort.Port!=0))
			{
				while (enu.MoveNext())
				{
					nextConnection = (MultiIOTcpSender)enu.Current;
					if (nextConnection.SrcIpPort.Address.Equals(SrcIpPort.Address)
						&& nextConnection.SrcIpPort.Port==SrcIpPort.Port
						&& nextConnection.DestIpPort.Address.Equals(DestIpPort.Address)
						&& nextConnection.DestIpPort.Port==DestIpPort.Port)
					{
						FoundSeveredConnection = nextConnection;
					}
				}
			}
			else
			{
				while(enu.MoveNext())
				{
					nextConnection = (MultiIOTcpSender)enu.Current;
					if (nextConnection.DestIpPort.Address.Equals(DestIpPort.Address)
						&& nextConnection.DestIpPort.Port==DestIpPort.Port)
					{
						FoundSeveredConnection = nextConnection;
					}
				}
			}
			return FoundSeveredConnection;
		}
		

		private void EstablishConnection(MultiIOTcpSender con, IPEndPoint SrcIpPort, IPEndPoint DestIpPort)
		{
			// if the SrcIpPort isn't null it will be used for source binding
			if (SrcIpPort == null || (SrcIpPort.Address.Equals(_IpZero) && SrcIpPort.Port==0))
			{
				// connect to destination
				con.Connect(DestIpPort);
			}
			else
			{	
				con.Connect(SrcIpPort, DestIpPort);
			}
			
			if (ReceiveAsync)
			{
				// The handler is subscribed at most once per connection object, so reconnecting the
				// same object delivers each packet once.
				StartAsyncDataReceive(con as MultiIONetworkBinaryReceiver);
			}

			
		}

		/// <summary>
		/// The factory's TCP sender also implements the receiver interface, which the caller's cast
		/// relies on. Removing the handler before adding it keeps a single subscription, and the
		/// thread is started only if it is not already running.
		/// </summary>
		private void StartAsyncDataReceive(MultiIONetworkBinaryReceiver Receiver)
		{
			Receiver.DataReceived -= new IncomingBinaryData(tcpReceiver_DataReceived);
			Receiver.DataReceived += new IncomingBinaryData(tcpReceiver_DataReceived);
			if(!Receiver.ReceiveThreadActive)
			{
				Receiver.StartRecvThread();
			}
		}

		#endregion


		#region IMultiIOProxyTcpUdp Implementierung Members

		/// <summary>
		/// This only opens the connection; async receive starts only when ReceiveAsync is true.
		/// </summary>
		public void EstablishConnectionAndStartAsyncReceive(IPEndPoint SrcIpPort, IPEndPoint DestIpPort)
		{
			GetConnection(SrcIpPort, DestIpPort);
		}
		#endregion

		/// <summary>
		/// Matches on source alone, requires both address and port to be non-zero, and returns the
		/// first match rather than the last.
		/// </summary>
		private MultiIOTcpSender FindConnection(IPEndPoint SrcIpPort)
		{
			MultiIOTcpSender FoundSeveredConnection = null;
			MultiIOTcpSender nextConnection = null;
			IEnumerator enu = _alConnections.GetEnumerator();

			if (SrcIpPort != null && !SrcIpPort.Address.Equals(_IpZero) && SrcIpPort.Port!=0)
			{
				while (enu.MoveNext())
				{
					nextConnection = (MultiIOTcpSender)enu.Current;
					if (nextConnection.SrcIpPort.Address.Equals(SrcIpPort.Address)
						&& nextConnection.SrcIpPort.Port==SrcIpPort.Port)
					{
						FoundSeveredConnection = nextConnection;
						break;
					}
				}
			}
			return FoundSeveredConnection;
		}

		/// <summary>
		/// Forwards the whole received array, so the length argument always equals pData.Length.
		/// </summary>
		private void tcpReceiver_DataReceived(byte[] pData, IPEndPoint SrcIpPort, IPEndPoint RemoteHost)
		{
			if (OnAsyncDataReceived != null)
			{
				OnAsyncDataReceived(pData, pData.Length, SrcIpPort, RemoteHost);
			}
		}
	}
}
