using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sydefen.Definitions;
namespace Sydefen.CYTEZA
{
	namespace Eibnet
	{
		#region description
		/// <summary>
		/// represents an EIBnet/IP-Connection.
		/// It supports the following functionality:
		///  - connects to EIBnet/IP servers (only TunnelConnection)
		///	 - EIB-Telegrams are sent to an EIB-Gateway which forwards them via TunnelingRequests.
		///	 - the gateway sends TunnelingRequestst with telegrams which were read on the CYTEZA medium.
		///	 - the EIBnet/IP Server requests a heartbeat for the connection (SvcType = ConnectionStateRequest)
		///	 - the EIBnet/IP Server sends a DiconnectRequest to close the connection
		///	 - the connection is closed by calling the Disconnect-method which sends a DisconnectRequest
		///		in turn to the EIBnet/IP Server
		///		
		///		Notes:
		///		  the implementation of CEibnetIpConnection currently considers a tunneling connection
		///		  to the KNXnet/IP Gateway.
		///		  This means the KNXnet/IP Gateway must not be configured as KNXnet/IP Server in this case.
		///		  Most KNXnet/IP Gateways currently support tunneling connections only.
		/// </summary>
		#endregion
		public class CEibnetIpConnection
		{
			#region eventhandler delegates
			public delegate	void ReceiveConnectResponseHandler(CEibnetIpConnection Source, IPEndPoint ep, CConnectResponse cresp);
			public delegate void ReceiveConnectionstateResponseHandler(CEibnetIpConnection Source, IPEndPoint ep, CConnectionStateResponse cresp);
			public delegate void ReceiveDisconnectResponseHandler(CEibnetIpConnection Source, CDisconnectResponse dresp);
			public delegate void ReceiveTunnelingAckHandler(CEibnetIpConnection Source, CTunnelingAck tack);
			public delegate void DisconnectHandler(CEibnetIpConnection Source,ConnectionState ConnState);
			public delegate void HeartbeatHandler(CEibnetIpConnection Source, bool bConnectionOK);

			public delegate void ReceiveDataHandler(CEibnetIpConnection Source, cEmiTelegram Telegram);
			public delegate void DeviceConfigurationHandler(CEibnetIpConnection Source, cEmiTelegram Telegram);	

			public delegate void PreConnectRequestHandler(CEibnetIpConnection Source, ref CConnectRequest creq);
			public delegate void PreDisconnectRequestHandler(CEibnetIpConnection Source, ref CDisconnectRequest dreq);
			public delegate void PreTransmitTunnelingRequestHandler(CEibnetIpConnection Source, ref CTunnelingRequest treq);

			public delegate void ReceiveConfigRawDataHandler(CEibnetIpConnection Source,IPEndPoint ep, byte[] abyData);
			public delegate void ReceiveRawDataHandler(CEibnetIpConnection Source,IPEndPoint ep, byte[] abyData);
			public delegate void PreTransmitConfigRawDataHandler(CEibnetIpConnection Source, ref byte[] abyData);			
			public delegate void PreTransmitHeartbeatRawDataHandler(CEibnetIpConnection Source, ref byte[] abyData);			
			public delegate void PreTransmitRawDataHandler(CEibnetIpConnection Source,ref byte[] abyData);
			
			public delegate void PreTransmitConfigDataHandler(CEibnetIpConnection Source, ref cEmiTelegram Telegram);
			#endregion

			#region common constants
			/// <summary>
			/// Heartbeat cycle in seconds, used until HeartbeatTime is set.
			/// </summary>
			private const int m_nDefaultHeartbeatTime = 60;
			#endregion
			#region events
			public event ReceiveConfigRawDataHandler OnReceiveConfigRawData;
			public event ReceiveRawDataHandler OnReceiveRawData;
			
			public event ReceiveConnectionstateResponseHandler OnConnectionstateResponse;
			public event ReceiveConnectResponseHandler OnConnectResponse;
			public event ReceiveDisconnectResponseHandler OnDisconnectResponse;
			public event ReceiveTunnelingAckHandler OnReceiveTunnelingAck;
			public event DisconnectHandler OnDisconnect;
			public event ReceiveDataHandler OnReceiveData;
			public event HeartbeatHandler OnHeartbeat;
			public event DeviceConfigurationHandler OnDeviceConfiguration;

			public event PreTransmitConfigDataHandler OnPreTransmitConfigData;
			public event PreConnectRequestHandler OnPreConnectRequest;
			public event PreDisconnectRequestHandler	OnPreDisconnectRequest;
			public event PreTransmitTunnelingRequestHandler OnPreTransmitTunnelingRequest;
			public event PreTransmitConfigRawDataHandler OnPreTransmitConfigRawData;
			public event PreTransmitHeartbeatRawDataHandler OnPreTransmitHeartbeatRawData;
			public event PreTransmitRawDataHandler OnPreTransmitRawData;
			
			#endregion
			#region EIBnet/IP connection members
			protected bool writingThreadTerminate;
			protected Thread writingThread;
			protected CIpv4Hpai m_localConfigEP;
			protected CIpv4Hpai m_localDataEP;
			protected CIpv4Hpai m_remoteConfigEP;
			protected CIpv4Hpai m_remoteDataEP;
			protected IPEndPoint m_remoteConfigIPEP;
			protected IPEndPoint m_remoteDataIPEP;

			protected bool m_bConnected;
			protected ConnectionState m_ConnectionState;

			protected CConnectResponseBody m_LastConnectResponseBody;
			protected CDisconnectResponseBody m_LastDisconnectResponseBody;
			protected CConnectionStateResponseBody m_LastConnectionStateResponseBody;

			protected CSequenceCounter m_SequenceCounterOut;	// outgoing sequence counter
			protected CSequenceCounter m_SequenceCounterIn;	// incoming sequence counter
			protected byte m_byCommunicationChannelId;
			protected ushort m_IndivAddr;

			protected CTunnelingRequest m_LastTunnelingRequest;
			protected CDeviceConfigurationRequest m_LastDeviceConfigurationRequest;
			protected int m_nHeartbeatTime;			// cycle time in seconds

			protected CCri m_cri;

			#region threads & events
			protected ArrayList m_ReceivedData;
			protected Mutex m_ReceivedDataMutex;
			protected Mutex m_SendDataMutex;
			protected Thread m_ConfigReceiveThread;
			protected Thread m_HeartbeatThread;
			protected Thread m_DataReceiveThread;
			protected Thread m_AutoDisconnectThread;
			protected Thread m_ServerDisconnectThread;


			protected System.Net.Sockets.Socket m_localConfigSocket;
			protected System.Net.Sockets.Socket m_localDataSocket;
			protected AutoResetEvent m_ConnectResponseEvent;
			protected AutoResetEvent m_ConnectedEvent;
			protected AutoResetEvent m_ConnectionstateResponseEvent;
			protected AutoResetEvent m_DisconnectResponseEvent;
			protected AutoResetEvent m_DisconnectedEvent;
			protected AutoResetEvent m_ServiceAckEvent;
			protected AutoResetEvent m_HeartbeatResponseEvent;
			protected AutoResetEvent m_HeartbeatRequestTriggerEvent;
			#endregion

			public bool m_bDontAck;
			protected DeviceInfo m_DeviceInfo;

			#endregion
			#region destructor
			/// <summary>
			/// Finalizer: disconnects only when the state is Connected, which it is only between a
			/// successful Connect and the next Disconnect.
			/// </summary>
			~CEibnetIpConnection()
			{
				if (State == ConnectionState.Connected)
				{
				    Disconnect();
				}
			}
			#endregion
			public enum ConnectionState
			{
				Undefined = 0,
				Disconnected,
				AutoDisconnected,
				ServerDisconnected,
				Connected
			}

			protected System.Threading.AutoResetEvent WtfPacketsToWrite = new System.Threading.AutoResetEvent(false);
			protected Queue writeQueue = new Queue();
			public CytezaLogHelper Log = new CytezaLogHelper();

			protected IPAddress m_LocalInterfaceAddress = new IPAddress(0);

			public IPAddress LocalInterfaceAddress
			{
				get { return(m_LocalInterfaceAddress); }
				set { m_LocalInterfaceAddress = value;}
			}

			public IPAddress GetLocalIpAddress()
			{
				if (LocalInterfaceAddress != null)
				{
					return LocalInterfaceAddress;
				}
				else
				{
					return GetDefaultLocalIpAddress();
				}
			}
			#region constructor
			public static System.Net.IPAddress GetDefaultLocalIpAddress()
			{
				bool win9upAndWinCe = CytezaAux.Is95NT();
				if (win9upAndWinCe)
				{
					// für win9up und win ce
					System.Net.IPHostEntry myHost = System.Net.Dns.GetHostEntry("");
					System.Net.IPAddress[] allMyIPs = myHost.AddressList;
					for (int i=0; i < allMyIPs.Length; i++)
					{
						if ( (!allMyIPs[i].Equals(System.Net.IPAddress.Parse("0.0.0.0"))) &&
							(!allMyIPs[i].Equals(System.Net.IPAddress.Parse("127.0.0.1"))) )
						{
							return allMyIPs[i];
						}
					}
				}
				else
				{
					System.Net.IPAddress ipAddr = GetLocalIP();
					return ipAddr;
				}
				return System.Net.IPAddress.Parse("127.0.0.1");
			}

			/// <summary>
			/// alternate way to get the local ip address.
			/// Probable does not work on win9x/winCE
			/// </summary>
			/// <remarks> on winCe, dns.gethostbyname could cause an exception</remarks>
			/// <returns></returns>
			public static System.Net.IPAddress GetLocalIP()
			{
				System.Net.IPAddress ipAddr = null;
				System.Net.IPHostEntry iphe = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()); 
				// extract local ip address
				foreach(System.Net.IPAddress ipheAddr in iphe.AddressList)
				{
					if(ipheAddr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
					{
						ipAddr = ipheAddr;
						break;
					}
				}
				return ipAddr;
			}
				
			public CEibnetIpConnection()
			{
				Initialize();
				m_DeviceInfo = null;
				m_remoteConfigEP = new CIpv4Hpai();
				m_remoteDataEP   = new CIpv4Hpai();
			}
			#endregion

			#region initialization & termination

			/// <summary>
			/// Switching a socket to non-blocking and back leaves it blocking; the receive threads
			/// rely on blocking receives bounded by the receive timeout.
			/// </summary>
			private static void WorkaroundDotNet20BlockingProblem(ref System.Net.Sockets.Socket sck)
			{
				// Workaround for .NET 2.0 version problems.
				// Using Socket.Blocking = true, will cause a SocketException, if SocketOption.ReceiveTimeout on the UDP socket
				// is set and no message was received (.NET 2.0 VS throwing an exception - at first glance it looks like a regression)
				// Using Blocking = false does no good in our case, because we want the thread to block until message is received.
				// After setting .NET to non-blocking and blocking again, we can start thread without problems in .NET 2.0.
				sck.Blocking=false;
				sck.Blocking=true;
			}

			/// <summary>
			/// inits the CEibnetIpConnection object.
			/// </summary>
			private void Initialize()
			{
				m_nHeartbeatTime = m_nDefaultHeartbeatTime;	// heartbeat cycle time in seconds
				m_localConfigSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,System.Net.Sockets.SocketType.Dgram,System.Net.Sockets.ProtocolType.Udp);
				m_localDataSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
				WorkaroundDotNet20BlockingProblem(ref m_localConfigSocket);
				WorkaroundDotNet20BlockingProblem(ref m_localDataSocket);

				m_ConnectResponseEvent = new AutoResetEvent(false);
				m_ConnectedEvent = new AutoResetEvent(false);
				m_ConnectionstateResponseEvent = new AutoResetEvent(false);
				m_DisconnectResponseEvent = new AutoResetEvent(false);
				m_DisconnectedEvent = new AutoResetEvent(false);
				m_ServiceAckEvent = new AutoResetEvent(false);
				m_HeartbeatResponseEvent = new AutoResetEvent(false);
				m_HeartbeatRequestTriggerEvent = new AutoResetEvent(false);

				m_SequenceCounterOut = new CSequenceCounter();
				m_SequenceCounterIn = new CSequenceCounter();

				m_ReceivedData = new ArrayList();
				m_ReceivedDataMutex = new Mutex();
				m_SendDataMutex = new Mutex();

				m_bConnected = false;
				m_byCommunicationChannelId = 0;
				m_ConnectionState = ConnectionState.Disconnected;
			}	// Initialize

			/// <summary>
			/// Blocks for up to the connect request timeout. It throws EibnetIpConnectException
			/// when already connected, when the gateway refuses, and when it never answers.
			/// </summary>
			public void Connect()
			{
				Log.InfoLog("(Connect)");
				if (m_bConnected == false)
				{
					try	// main
					{
						bool connEst = false;

						// Reset state members
						m_LastConnectResponseBody = null;
						m_LastDisconnectResponseBody = null;

						m_SequenceCounterOut.Reset();
						m_SequenceCounterIn.Reset();
						m_byCommunicationChannelId = 0;

						// prepare received data array
						m_ReceivedData = new ArrayList();

						// recreate events
						m_ConnectResponseEvent = new AutoResetEvent(false);
						m_ConnectedEvent = new AutoResetEvent(false);
						m_ConnectionstateResponseEvent = new AutoResetEvent(false);
						m_DisconnectResponseEvent = new AutoResetEvent(false);
						m_DisconnectedEvent = new AutoResetEvent(false);
						m_ServiceAckEvent = new AutoResetEvent(false);
						m_HeartbeatResponseEvent = new AutoResetEvent(false);
						m_HeartbeatRequestTriggerEvent = new AutoResetEvent(false);

						// create mutices
						m_ReceivedDataMutex = new Mutex();
						m_SendDataMutex = new Mutex();

						if (m_remoteConfigEP != null)
						{
							Log.InfoLog("(Connect) remoteConfigEP " + m_remoteConfigEP.IpAddress.ToString() + ":" + m_remoteConfigEP.PortNumber.ToString());
						}
						else
						{
							Log.ErrorLog("(Connect) remoteConfigEP is null!");
						}

						if (m_localConfigSocket == null)
						{
							m_localConfigSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,System.Net.Sockets.SocketType.Dgram,System.Net.Sockets.ProtocolType.Udp);
						}							
						if (m_localDataSocket == null)
						{
							m_localDataSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
						}

						m_remoteConfigIPEP = new IPEndPoint(m_remoteConfigEP.IpAddress, m_remoteConfigEP.PortNumber);
						// client only connects to the config endpoint
						// the request is responded with a modified endpoint (containing a data port)
						// to which the client then connects.
						m_localConfigSocket.Connect(m_remoteConfigIPEP);
						// workaround for iIPRouter: connect also on data channel so the IPRouter can close the socket
						m_localDataSocket.Connect(m_remoteConfigIPEP);
						// set receive timeouts in order to check unexpected thread halt quickly
						m_localConfigSocket.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 250);
						m_localDataSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 250);
						WorkaroundDotNet20BlockingProblem(ref m_localConfigSocket);
						WorkaroundDotNet20BlockingProblem(ref m_localDataSocket);

						// The receiver must run before the request is sent, or a fast connect
						// response could arrive with nothing reading it.
						m_ConfigReceiveThread = new Thread(new ThreadStart(ConfigReceiveThread));
						m_ConfigReceiveThread.Start();

						m_localConfigEP = new CIpv4Hpai(((IPEndPoint)m_localConfigSocket.LocalEndPoint).Address, ((IPEndPoint)m_localConfigSocket.LocalEndPoint).Port);
						m_localDataEP = new CIpv4Hpai(((IPEndPoint)m_localDataSocket.LocalEndPoint).Address, ((IPEndPoint)m_localDataSocket.LocalEndPoint).Port);
						if (m_localConfigEP.IpAddress.Equals( IPAddress.Parse("0.0.0.0") ) )
						{
							m_localConfigEP.IpAddress = GetDefaultLocalIpAddress();
						}
						if (m_localDataEP.IpAddress.Equals(IPAddress.Parse("0.0.0.0")))
						{
							m_localDataEP.IpAddress = GetDefaultLocalIpAddress();
						}

						// create and send connect request telegram
						CConnectRequest creq = new CConnectRequest();
						creq.Body.ConnectRequestInformation = m_cri;
						creq.Body.ControlEndpoint = m_localConfigEP;
						creq.Body.DataEndpoint = m_localDataEP;

						if(OnPreConnectRequest != null)
						{
							OnPreConnectRequest(this, ref creq);
						}
						byte[] abyConnReq = creq.ToProtocolRep();

						if (OnPreTransmitConfigRawData != null)
						{
							OnPreTransmitConfigRawData(this, ref abyConnReq);
						}

						Log.InfoLog("(Connect) Local endpoint: " + m_localConfigEP.IpAddress.ToString() + ":" + m_localConfigEP.PortNumber.ToString());
						Log.InfoLog("(Connect) Connecting to " + m_remoteConfigEP.IpAddress.ToString() + ":" + m_remoteConfigEP.PortNumber.ToString());
						m_localConfigSocket.Send(abyConnReq);

						// m_ConnectedEvent is set by the control receive thread for both success
						// and refusal, so a timeout and a refusal are told apart only by
						// m_LastConnectResponseBody.
						connEst = m_ConnectedEvent.WaitOne(Timeouts.CONNECT_REQUEST_TIMEOUT * 1000, true);

						// On failure the receive thread is stopped and the sockets are closed and
						// set to null, so a later Connect creates fresh sockets.
						if(m_bConnected==false)
						{
							Log.ErrorLog("(Connect) Connect failed, aborting config receiver thread and closing sockets");
							m_ConfigReceiveThread.Abort();
							m_ConfigReceiveThread.Join();
							CloseSockets();
						}
						else
						{
							Log.InfoLog("(Connect) Connect succeeded, starting heartbeat thread (" + m_nHeartbeatTime.ToString() + "s cycle)");
							m_HeartbeatThread = new Thread(new ThreadStart(HeartbeatThread));
							m_HeartbeatThread.Start();

							Log.InfoLog("(Connect) Starting data receive thread");
							m_DataReceiveThread = new Thread(new ThreadStart(DataReceiveThread));
							m_DataReceiveThread.Start();

							writingThreadTerminate = false;
							writingThread = new Thread(new ThreadStart(this.writingThreadWorker));
							writingThread.Start();

							Log.InfoLog("(Connect) Setting state to: " + ConnectionState.Connected.ToString());
							// State becomes Connected only after all worker threads are running;
							// m_bConnected was already set by the receive thread.
							m_ConnectionState = ConnectionState.Connected;
						}		// if m_bConnected

						if (m_bConnected == false)
						{
							if(m_LastConnectResponseBody!=null)
							{
								Log.ErrorLog("(Connect) Could not connect to target, last response error code: " + m_LastConnectResponseBody.Status.ToString());
								throw new EibnetIpConnectException("Could not connect to target.",m_LastConnectResponseBody.Status);
							}
							else
							{
								Log.ErrorLog("(Connect) Could not connect to target; target did not respond");
								throw new EibnetIpConnectException("Could not connect to target.");
							}
						}
					}
					catch(EibnetIpConnectException eipce)
					{
						Log.ErrorLog("(Connect) EIBnet/IP Error: " + eipce.ToString());
						SimpleTrace.Error(eipce.ToString());
						// Rethrowing with "throw e" resets the exception's stack trace to this
						// method.
						throw eipce;
					}
					catch(Exception e)
					{
						Log.ErrorLog("(Connect) Error: " + e.ToString());
						SimpleTrace.Error(e.ToString());
						throw e;
					}
				}
				else
				{
					Log.ErrorLog("(Connect) Cannot connect because connection is already established");
					throw new EibnetIpConnectException("Cannot connect because connection is already established");
				}
			}	// Connect

			/// <summary>
			/// Runs on its own thread when the heartbeat fails or the incoming sequence breaks, and
			/// ends in the AutoDisconnected state.
			/// </summary>
			private void AutoDisconnect()
			{
				try
				{
					Log.InfoLog("(AutoDisconnect) Disconnecting...");
					Disconnect(false, true);
				}
				catch(ThreadAbortException)
				{
				}
				catch(Exception e)
				{
					SimpleTrace.Error(e.ToString());
				}
			}	// AutoDisconnect

			private void ServerDisconnect()
			{
				Log.InfoLog("(ServerDisconnect) Server disconnected");
				Disconnect(true);
				// Disconnect(true) has already set this state; it is set again here after
				// OnDisconnect has run.
				m_ConnectionState = ConnectionState.ServerDisconnected;
			}

			public void Disconnect()
			{
				Disconnect(false);
			}

			public void Disconnect(bool bServerDisconnect)
			{
				Disconnect(bServerDisconnect, false);
			}

			/// <summary>
			/// Stops the heartbeat first so it cannot trigger a second, automatic disconnect while
			/// this one runs. Unless the server asked for the disconnect, a disconnect request is
			/// sent and confirmed for up to two seconds. After that the worker threads are aborted
			/// and joined, the sockets closed, and OnDisconnect raised with the final state.
			/// </summary>
			public void Disconnect(bool bServerDisconnect, bool bAutoDisconnect)
			{
				bool sockExc = false;
				bool disconfirm = false;
				Log.InfoLog("(Disconnect) Trying to disconnect");
				if (m_bConnected)
				{
					// thread abort leads to exception in win ce
					// comment out the following for win ce - in any case, disconnect blocks until
					// the threads are terminated (abort + join call)
					Log.InfoLog("(Disconnect) Stopping heartbeat check");
					if (m_HeartbeatThread != null)
					{
						m_HeartbeatThread.Abort();
						m_HeartbeatThread.Join(); // make sure the thread is finished
					}

					if (bServerDisconnect == false) // Server did not send disconnect request
					{
						// create and send disconnect request telegram
						CDisconnectRequest dreq = new CDisconnectRequest();
						dreq.Body.ChannelId = m_byCommunicationChannelId;
						dreq.Body.ControlEndpoint = m_localConfigEP;
						try
						{
							if(OnPreDisconnectRequest != null)
							{
								OnPreDisconnectRequest(this, ref dreq);
							}
							byte[] abyDiscReq = dreq.ToProtocolRep();
							if (OnPreTransmitConfigRawData != null)
							{
								OnPreTransmitConfigRawData(this, ref abyDiscReq);
							}

							if (Log.IsInfoLogEnabled())
							{
								Log.InfoLog("(Disconnect) Transmitting disconnect request: " + CBufferConvert.ToString(abyDiscReq));
							}
							// Cleared before sending so the threads and sockets below are torn
							// down whether or not the gateway confirms.
							m_bConnected = false;
							m_localConfigSocket.Send(abyDiscReq);
						}
						catch(SocketException e)
						{
							Log.ErrorLog("(Disconnect) Socket exception trying to transmit disconnect request: " + e.ToString());
							SimpleTrace.Error(e.ToString());
							sockExc = true;
						}

						if (sockExc == false)
						{
							try
							{
								disconfirm = m_DisconnectedEvent.WaitOne(2000, true);
							}
							catch (System.Exception)
							{
								sockExc = false;
							}
							sockExc = true;
						}
					}
					else	// server sent disconnect request
					{
						sockExc = true;
					}

					if (disconfirm == false)
					{
						if (m_LastDisconnectResponseBody != null)
						{
							Log.ErrorLog("(Disconnect) Disconnect failed with error code." + m_LastDisconnectResponseBody.Status.ToString());
						}
						else
						{
							Log.ErrorLog("(Disconnect) Disconnect failed, no response from server");
						}
					}
				}   // if-connection open
				else
				{
					Log.ErrorLog("(Disconnect) Cannot disconnect: connection not established");
				}	// else-connection open

				// Make sure flag is cleared
				if (bServerDisconnect)
				{
					m_bConnected = false;
				}

				if (m_bConnected == false)
				{
					writingThreadTerminate = true;			// stop writing thread
					// abort receiver threads
					if (m_ConfigReceiveThread != null)
					{
						Log.InfoLog("(Disconnect) Aborting config receiver thread");
						m_ConfigReceiveThread.Abort();
						m_ConfigReceiveThread.Join();
					}
					if (m_DataReceiveThread != null)
					{
						Log.InfoLog("(Disconnect) Aborting data receiver thread");
						m_DataReceiveThread.Abort();
						m_DataReceiveThread.Join();
					}

					if (this.writingThread != null)
					{
						Log.InfoLog("(Disconnect) Aborting data sender thread");
						this.writingThread.Abort();
						this.writingThread.Join();
					}

					Log.InfoLog("(Disconnect) Closing sockets");
					CloseSockets();

					m_bConnected = false;
					m_byCommunicationChannelId = 0;
					
					if (bServerDisconnect)
					{
						Log.InfoLog("(Disconnect) Setting state to \"ServerDisconnected\"");
						m_ConnectionState = ConnectionState.ServerDisconnected;
					}
					else if (bAutoDisconnect)
					{
						Log.InfoLog("(Disconnect) Setting state to \"AutoDisconnected\"");
						m_ConnectionState = ConnectionState.AutoDisconnected;
					}
					else
					{
						Log.InfoLog("(Disconnect) Setting state to \"Disconnected\"");
						m_ConnectionState = ConnectionState.Disconnected;
					}

					if (OnDisconnect!=null)
					{
						Log.InfoLog("(Disconnect) Calling client OnDisconnect handler");
						OnDisconnect(this, State);
					}
				}
			}	// Disconnect

			private void CloseSockets()
			{
				try
				{
					if (m_localConfigSocket != null)
					{
						m_localConfigSocket.Shutdown(SocketShutdown.Both);
						m_localConfigSocket.Close();
						m_localConfigSocket = null;
					}
					if (m_localDataSocket != null)
					{
						m_localDataSocket.Shutdown(SocketShutdown.Both);
						m_localDataSocket.Close();
						m_localDataSocket = null;
					}
				}
				catch(System.Exception e)
				{
					SimpleTrace.Error(e.ToString());
				}
			}	// CloseSockets

			#endregion initialization & termination

			/// <summary>
			/// this method receives config data from the remote host.
			/// </summary>
			/// <remarks>
			/// this method is used for the receiver thread. The thread terminates when the connection is closed
			/// by a call to Disconnect.
			/// The method calls events for incoming packets.
			/// </remarks>
			private void ConfigReceiveThread()
			{
				byte[] abyReceiveBuffer = new byte[1024];
				int nRetval = 0;
				// the client needs an IPEndPoint which it fills in when receiving data
				// only EndPoint allows passing an IPEndPoint
				EndPoint ep = new IPEndPoint(0, 0);
							
				// endless loop until thread abort
				while(true)
				{
					try
					{
						// get data from remote servers config port (ACKs, DISCONNECT etc.)
						nRetval = m_localConfigSocket.ReceiveFrom(abyReceiveBuffer, ref ep); //retval = Bytes received & read from socket
						if (OnReceiveConfigRawData  != null)
						{
							byte[] abyRcvdData = new byte[nRetval];
							for (int i=0; i < nRetval; i++)
							{
								abyRcvdData[i] = abyReceiveBuffer[i];
							}
							OnReceiveConfigRawData(this,(IPEndPoint)ep, abyRcvdData);
						}
						// ReceiveFrom does not block anymore/ not hang after receiving a message (Win95/98/ME)
						// => check if supplied IP address is the remote config IP address
						if (((IPEndPoint)ep).Address.Equals(m_remoteConfigIPEP.Address))
						{
							if (nRetval > 0)
							{
								SimpleTrace.Info("Connection: ConfigReceiveThread: received " + nRetval.ToString() + " bytes of data");

								// copy received data to a buffer of correct length (for the parser objects)
								byte[] abyData = new byte[nRetval];
								for (int i=0; i<nRetval;i++)
									abyData[i] = abyReceiveBuffer[i];
								CEibnetIpMsg theMsg;
								
								if(Log.IsInfoLogEnabled() || Log.IsErrorLogEnabled())
								{
									CEibnetIpMsg m;
									try
									{
										m = new CEibnetIpMsg(abyData);
										byte[] abyMsg = m.ToProtocolRep();
										Log.InfoLog("(ConfigReceiveThread) Received telegram: " + CBufferConvert.ToString(abyMsg));
									}
									catch(Exception ex)
									{
										Log.ErrorLog("(ConfigReceiveThread) Received NON CONVERTIBLE telegram: " + CBufferConvert.ToString(abyData) + ", error = " + ex.ToString());
										SimpleTrace.Error("(ConfigReceiveThread) Received NON CONVERTIBLE telegram: " + CBufferConvert.ToString(abyData) + ", error = " + ex.ToString());
									}
								}

								// currently there is only one kind of message header; check the type anyway...
								theMsg = new CEibnetIpMsg(abyData);
								if (theMsg.Header.MsgHeaderVersion == EibnetIpMsgHeaderVersion.EibnetIpMsgHeaderS06V10)
								{	// so far, only header version 1.0 is supported
									// determine service type
									CEibnetIpMsgHeader10 h = (CEibnetIpMsgHeader10)theMsg.Header;
									switch(h.ServiceType)
									{
										case SvcType.ServiceTypeConnectResponse:	// connect response from remote
											try
											{
												// -------------- case "connect response" ---------
											
												CConnectResponseBody cresp = (CConnectResponseBody)theMsg.Body;

												if (OnConnectResponse!=null)
												{
													CConnectResponse cr = new CConnectResponse(theMsg.ToProtocolRep());
													OnConnectResponse(this, (IPEndPoint)ep, cr);
												}

												// save last body
												m_LastConnectResponseBody = cresp;

												// A connect is accepted only when the status is zero
												// and the gateway answered with the requested
												// connection type; anything else still signals the
												// waiting Connect, which then throws because
												// m_bConnected is false.
												if ((cresp.Status == 0) && (cresp.ResponseData.ConnectionType == this.ConnectionType))
												{	// success
													m_remoteDataEP = new CIpv4Hpai(cresp.DataEndpoint.IpAddress, cresp.DataEndpoint.PortNumber);
													m_byCommunicationChannelId = cresp.ChannelId;
													if (ConnectionType == ConnType.ConnTypeTunnelConnection)
													{
														m_IndivAddr = ((CTunnelingCrd)cresp.ResponseData).IndAddress;
													}
													m_remoteDataIPEP = new IPEndPoint(m_remoteDataEP.IpAddress, m_remoteDataEP.PortNumber);
													// The data socket is re-connected to the data
													// endpoint the gateway chose, so from now on its
													// sends go there and not to the control endpoint.
													m_localDataSocket.Connect(m_remoteDataIPEP);
													// m_bConnected must be set before the event, because
													// Connect reads it right after its wait ends.
													m_bConnected = true;
													m_ConnectedEvent.Set();
												}
												else
												{
													m_bConnected = false;
													m_ConnectedEvent.Set();
												}
											}	// try
											catch(System.Threading.ThreadAbortException)
											{
												return;
											}
											catch(Exception e)
											{
												SimpleTrace.Error("Error in connection response handling: " + e.ToString());
												throw new System.ApplicationException("Error in connection response handling.",e);
											}
											break;
										case SvcType.ServiceTypeConnectionStateResponse:
											// ------- case: SvcType.ServiceTypeConnectionStateResponse ---
											CConnectionStateResponseBody cb = (CConnectionStateResponseBody)theMsg.Body;
											m_LastConnectionStateResponseBody = cb;

											if (OnConnectionstateResponse!=null)
											{
												CConnectionStateResponse cr = new CConnectionStateResponse(theMsg.ToProtocolRep());
												OnConnectionstateResponse(this, (IPEndPoint)ep, cr);
											}

											// Only a reply for this channel with no error counts
											// as a good heartbeat. A wrong-channel reply with no
											// error is only logged and never sets the event, so
											// the heartbeat waits out its timeout.
											if ((cb.ChannelId == m_byCommunicationChannelId) &&
												cb.Status == Convert.ToByte(CConnectionStateResponse.StatusCode.E_NO_ERROR))
											{
												Log.InfoLog("(ConfigReceiveThread) Received heartbeat response on channel " + cb.ChannelId + ", no error");
												m_HeartbeatResponseEvent.Set();
												if (OnHeartbeat!=null)
												{
													OnHeartbeat(this, true);
												}
											}	// correct channel & no error
											else
											{
												if (cb.ChannelId != m_byCommunicationChannelId)
												{
													Log.ErrorLog("(ConfigReceiveThread) Received connstate resp with wrong channel id: " + cb.ChannelId + " instead of " + m_byCommunicationChannelId);
												}
											
												if (cb.Status == Convert.ToByte(CConnectionStateResponse.StatusCode.E_NO_ERROR))
												{
													// shouldn't get here...
												}
												else
												{
													// correct channel (hopefully), but error value
													CConnectionStateResponse.StatusCode status = (CConnectionStateResponse.StatusCode)cb.Status;
													switch (status)
													{
														case CConnectionStateResponse.StatusCode.E_CONNECTION_ID:
															Log.ErrorLog("(ConfigReceiveThread) Wrong connection ID, closing connection.");
															// The event is also set on a wrong connection ID so
															// HeartbeatCheck wakes at once, reads this status
															// from m_LastConnectionStateResponseBody and
															// declares the connection dead.
															m_HeartbeatResponseEvent.Set();
															if (OnHeartbeat!=null)
															{
																OnHeartbeat(this, false);
															}
															break;
														default: // other status, can't do anything...
															Log.ErrorLog("(ConfigReceiveThread) Connectionstate not OK: " + cb.Status);
															break;
													}	// switch error code
												}	// else exclude error "no error"
											}	// else: bogus channel or bogus response
											break;
										case SvcType.ServiceTypeDisconnectResponse:
											// ---------------- case: SvcType.ServiceTypeDisconnectResponse ---
											CDisconnectResponseBody cdrb = (CDisconnectResponseBody)theMsg.Body;

											CDisconnectResponse cdr = new CDisconnectResponse(theMsg.ToProtocolRep());
											if(this.OnDisconnectResponse != null)
											{
												this.OnDisconnectResponse(this, cdr);
											}
											m_LastDisconnectResponseBody = cdrb;
											m_DisconnectResponseEvent.Set();

											try
											{
												// The disconnect is confirmed only for this channel
												// with no error; other responses are stored for
												// logging, and Disconnect waits out its timeout.
												if ((cdrb.ChannelId == m_byCommunicationChannelId) && 
													(cdrb.Status == Convert.ToByte(CDisconnectResponse.StatusCode.E_NO_ERROR)))
												{
													m_bConnected = false;
													m_DisconnectedEvent.Set();
												}
											}
											catch(System.Threading.ThreadAbortException)
											{
												return;
											}
											catch(Exception e)
											{
												SimpleTrace.Error("Unexpected exception: " + e.ToString());
												throw new System.ApplicationException("Unexpected exception",e);
											}

											break;
										case SvcType.ServiceTypeDisconnectRequest:
											// ---------------- case: SvcType.ServiceTypeDisconnectRequest ---
											m_ServerDisconnectThread = new Thread(new ThreadStart((ServerDisconnect)));
											m_ServerDisconnectThread.Start();
											break;
										default:
											break;
									}	// switch-ServiceType
								}	// if messageheader is supported
							}	// if(retval > 0)
						}	// if correct data endpoint
						else
						{			// received from wrong endpoint
							Log.ErrorLog("(ConfigReceiveThread) Received from unconnected endpoint: " + CytezaAux.GetEndpointString((IPEndPoint)ep));
						}	// received from wrong endpoint
					}	// try
					catch(SocketException sockexc)
					{
						// 10035 is WSAEWOULDBLOCK and 10060 is WSAETIMEDOUT; with the 250 ms
						// receive timeout set in Connect, a timeout is the normal idle case and
						// the loop just polls again.
						if(sockexc.ErrorCode == 10035) // WSAEWOULDBLOCK
						{
							m_localConfigSocket.Blocking = true;
						}
						else if(sockexc.ErrorCode == 10060)
						{
							// Operation timedout
						}
						else
						{
							Log.InfoLog("(ConfigReceiveThread) SockExc: " + sockexc.ToString());
						}
					}	// catch SocketException
					catch(ThreadAbortException e)	// thread abort causes exception on CE => DON'T thread abort from within thread
					{
						System.Threading.Thread.ResetAbort();	// reset to avoid Win CE .NET exception
						Log.InfoLog("Connection: ConfigReceiveThread: " + e.ToString());
						break;
					}	// catch ThreadAbortException
					catch(Exception e)
					{
						SimpleTrace.Error("Connection: ConfigReceiveThread: " + e.ToString());
						Log.ErrorLog("(ConfigReceiveThread) Unexpected exception: " + e.ToString());
					}	// catch Exception
				}	// while
			}   // ConfigReceiveThread


			private void DataReceiveThread()
			{
				byte[] abyReceiveBuffer = new byte[1024];

				SimpleTrace.Verbose("EibnetIPConnection DataReceiveThread ThreadID: " + System.Threading.Thread.CurrentThread.ManagedThreadId);

				int nRetval = 0;

				// the client needs an IPEndPoint which it fills in when receiving data
				// only EndPoint allows passing an IPEndPoint
				EndPoint myEp = new IPEndPoint(0, 0);
							
				// endless loop until thread abort
				while(true)
				{
					try
					{
						// ReceiveFrom blocks until data arrived
						nRetval = m_localDataSocket.ReceiveFrom(abyReceiveBuffer, ref myEp); //retval = Bytes received & read from socket
						if (OnReceiveRawData  != null)
						{
							byte[] abyRcvdData = new byte[nRetval];
							for (int i=0; i < nRetval; i++)
							{
								abyRcvdData[i] = abyReceiveBuffer[i];
							}
							OnReceiveRawData(this, (IPEndPoint)myEp, abyRcvdData);
						}
						// ReceiveFrom does not block anymore/ not hang after receiving a message (Win95/98/ME)
						// => check if supplied IP address is the remote data IP address
						if (((IPEndPoint)myEp).Address.Equals(m_remoteDataIPEP.Address))
						{
							if (nRetval > 0)
							{
								byte[] abyData = new byte[nRetval];
								for (int i=0; i<nRetval;i++)
									abyData[i] = abyReceiveBuffer[i];

								if (Log.IsInfoLogEnabled())
								{
									string sData = CBufferConvert.ToString(abyData);	// buffer convert is too slow)
									Log.InfoLog("(DataReceiveThread) Received data from: " + ((IPEndPoint)myEp).Address.ToString() + ":" + ((IPEndPoint)myEp).Port.ToString() + ", data = " + sData);
								}

								// parse the message
								CEibnetIpMsg theMsg = new CEibnetIpMsg(abyData);

								if (theMsg.Header.MsgHeaderVersion == EibnetIpMsgHeaderVersion.EibnetIpMsgHeaderS06V10)
								{	// so far, only header version 1.0 is supported
									// determine service type
									CEibnetIpMsgHeader10 h = (CEibnetIpMsgHeader10)theMsg.Header;
									SimpleTrace.Info("Received IP message: " + h.ServiceType.ToString());
									switch(h.ServiceType)
									{
										case SvcType.ServiceTypeTunnelingRequest:
											// -------- case: tunneling request ---------
											Log.InfoLog("(DataReceiveThread) Received tunneling request");
											bool bAck = false;
											bool bConfirm = false;
											CTunnelingRequestBody body = (CTunnelingRequestBody)theMsg.Body;

											Log.InfoLog("(DataReceiveThread) Reference sequence counter = " + m_SequenceCounterIn.Value + ", received sequence counter = " + body.ConnectionHeader.SequenceCounter.Value);

											// avoid race condition between the threads
											// when indication is received and related variables are updated          
											// by the service ack, the service ack action is never performed
											// because the ack is received before the variable updates are finished   
               
											m_ReceivedDataMutex.WaitOne();

											// In this test mode telegrams are delivered and the
											// counter still advances on an in-order telegram, but
											// no ACK is ever sent, so the gateway will repeat each
											// telegram.
											if (m_bDontAck)
                                            {
												Log.InfoLog("(DataReceiveThread) WARNING: special \"no ACK\" test mode active");
                                                bConfirm = true;
                                                if (body.ConnectionHeader.SequenceCounter.Value == m_SequenceCounterIn.Value)
                                                {    // sequence is OK
                                                    m_SequenceCounterIn.Inc();
                                                }
                                            }
                                            else if (body.ConnectionHeader.SequenceCounter.Value == m_SequenceCounterIn.Value)
                                            {    // sequence is OK, telegram is ACKed and processed
												Log.InfoLog("(DataReceiveThread) Telegram is ACKed and added to receive buffer");
                                                bAck = true;
                                                bConfirm = true;
                                                m_SequenceCounterIn.Inc();
                                            }
                                            else if (body.ConnectionHeader.SequenceCounter.Value == (m_SequenceCounterIn.Value - 1))
                                            {    // sequence is too small by 1, message is ACKed but not processed (could be ACK was lost...)
												Log.ErrorLog("(DataReceiveThread) Telegram is ACKed and discarded, as sequence counter is too small by 1");
                                                bAck = true;
                                            }
                                            else
                                            {	// Sequence is off the mark. Don't ACK, assume there is a bug in either client or sender
												Log.ErrorLog("(DataReceiveThread) Telegram is NOT ACKed and discarded, as sequence counter is off the mark. Connection is closed!");
												m_AutoDisconnectThread = new Thread(new ThreadStart(this.AutoDisconnect));
												m_AutoDisconnectThread.Start();
                                                bAck = false;
                                            }
                                            int nSendRetval = 0;
                                            if (bAck)
                                            {	// received telegram is ACKed and parsed, otherwise: discarded
                                                CTunnelingRequest treq = new CTunnelingRequest();
                                                treq.Header = (CEibnetIpMsgHeader10)theMsg.Header;
                                                treq.Body = (CTunnelingRequestBody)theMsg.Body;
                                                CTunnelingAck ack = new CTunnelingAck(treq);
                                                try
                                                {
                                                    byte[] abyAck = ack.ToProtocolRep();
													if (Log.IsInfoLogEnabled())
													{
														Log.InfoLog("(DataReceiveThread) Transmitting ACK: " + CBufferConvert.ToString(abyAck));
													}

													if (OnPreTransmitRawData!=null)
													{
                                                        OnPreTransmitRawData(this, ref abyAck);
													}
                                                    nSendRetval = m_localDataSocket.Send(abyAck);
                                                    if (nSendRetval != abyAck.Length)
                                                    {
														Log.ErrorLog("(DataReceiveThread) Could not transmit all data: " + nSendRetval + "/" + abyAck.Length);
                                                    }
                                                }
                                                catch(System.Threading.ThreadAbortException)
                                                {
                                                    return;
                                                }
                                                catch(Exception e)
                                                {
													Sydefen.Definitions.SimpleTrace.Error("(DataReceiveThread) Unexpected inner exception: " + e.ToString());
													Log.ErrorLog("(DataReceiveThread) Unexpected inner exception: " + e.ToString());
                                                    throw new ApplicationException("Unexpected inner exception",e);
                                                }
                                            } // Ack
                                            // Only in-order telegrams reach the client. With a
                                            // handler attached they go to the handler and never
                                            // into the buffer that Read drains, so Read returns
                                            // null in that case.
                                            if (bConfirm)
											{
												if (this.OnReceiveData != null)
												{
													OnReceiveData(this, body.cEmiData.GetcEmiTelegram());
												}
												else
												{
													Log.InfoLog("(DataReceiveThread) Adding telegram to buffer");
													m_ReceivedData.Add(body.cEmiData);
												}
                                            }
                                            // Every path from WaitOne must reach this release. The
                                            // early return on a thread abort while sending the ACK
                                            // leaves it without one.
                                            m_ReceivedDataMutex.ReleaseMutex();
											break;
										case SvcType.ServiceTypeTunnelingAck:
											// ------------------- case: tunneling ACK --------------
											// received ACK from target
											if (theMsg != null)
											{
												if (theMsg.Body != null)
												{
													if (theMsg.Body is CTunnelingAckBody)
													{
														CTunnelingAckBody thisBody = (CTunnelingAckBody)theMsg.Body;
														Log.InfoLog("(DataReceiveThread) Received tunneling ACK, sequence " + thisBody.ConnectionHeader.SequenceCounter.Value + ", expecting " + (m_LastTunnelingRequest != null ? m_LastTunnelingRequest.Body.ConnectionHeader.SequenceCounter.Value.ToString() : "none"));

														if (OnReceiveTunnelingAck != null)
														{
															OnReceiveTunnelingAck(this, new CTunnelingAck(theMsg));
														}

														if (m_LastTunnelingRequest != null)
														{
															// The ACK is matched only against the request
															// currently awaiting confirmation; an ACK arriving
															// after Write has cleared m_LastTunnelingRequest is
															// logged and otherwise ignored, so a late ACK never
															// releases a later telegram.
															if (m_LastTunnelingRequest.Body.ConnectionHeader.SequenceCounter.Value == thisBody.ConnectionHeader.SequenceCounter.Value)
															{
																Log.InfoLog("(DataReceiveThread) Recveived correct ACK sequence, signaling ACK to writing thread");
																m_ServiceAckEvent.Set();
															}	// sequence counter match
															else
															{
																Log.ErrorLog("(DataReceiveThread) Received incorrect ACK sequence, ignoring ACK");
															}	// sequence counter mismatch
														}	// m_LastTunnelRequest not null
													}
													else
													{	// non-expected type in the body field
														Log.ErrorLog("(DataReceiveThread) The message body is not of type CTunnelingAckBody. The type is: " + theMsg.Body.GetType().ToString());
													}
												}
												else
												{	// no body
													Log.ErrorLog("(DataReceiveThread) The message has no body");
												}
											}
											else
											{
												Log.ErrorLog("(DataReceiveThread) Message is null");
											}	// theMsg.Body not null
											break;
										case SvcType.ServiceTypeDeviceConfigurationRequest:
											// --------------- case: device configuration request
											Log.InfoLog("(DataReceiveThread) Received device configuration request");
											bool bDevAck = false;
											bool bDevConfirm = false;
											CDeviceConfigurationRequestBody DevReqBody = (CDeviceConfigurationRequestBody)theMsg.Body;

											// avoid race condition between ReceiveThread and WriteThread
											// when indication is received and related variables are updated          
											// by the service ack, the service ack action is never performed
											// because the ack is received before the variable updates are finished   
               
											m_ReceivedDataMutex.WaitOne();
											if (m_bDontAck)
											{
												Sydefen.Definitions.SimpleTrace.Info("Received packet #" + DevReqBody.ConnectionHeader.SequenceCounter.Value);
												bDevConfirm = true;
												if (DevReqBody.ConnectionHeader.SequenceCounter.Value == m_SequenceCounterIn.Value)
												{    // sequence is OK
													m_SequenceCounterIn.Inc();
												}
											}
											else if (DevReqBody.ConnectionHeader.SequenceCounter.Value == m_SequenceCounterIn.Value)
											{    // sequence is OK, telegram is ACKed and processed
												bDevAck = true;
												bDevConfirm = true;
												m_SequenceCounterIn.Inc();
											}
											else if (DevReqBody.ConnectionHeader.SequenceCounter.Value == (m_SequenceCounterIn.Value - 1))
											{    // sequence is too small by 1, message is ACKed but not processed (could be ACK was lost...)
												bDevAck = true;
											}

											int nDevSndRetVal = 0;
											if (bDevAck)
											{	// received telegram is ACKed and parsed, otherwise: discarded
												CDeviceConfigurationRequest Dreq = new CDeviceConfigurationRequest();
												Dreq.Header = (CEibnetIpMsgHeader10)theMsg.Header;
												Dreq.Body = (CDeviceConfigurationRequestBody)theMsg.Body;
												CDeviceConfigurationAck Dack = new CDeviceConfigurationAck(Dreq);
												try
												{
													nDevSndRetVal = m_localDataSocket.Send(Dack.ToProtocolRep());
												}
												catch(Exception e)
												{
													Sydefen.Definitions.SimpleTrace.Error("Unexpected exception: " + e.ToString());
													throw new System.ApplicationException("Unexpected exception",e);
												}
											} // bDevAck
											if (bDevConfirm)
											{
												if (OnReceiveData != null)
												{
													OnReceiveData(this, DevReqBody.cEmiData.GetcEmiTelegram());
												}
												else
												{
													m_ReceivedData.Add(DevReqBody.cEmiData);
												}

												// A device configuration telegram is reported twice
												// when both handlers are attached: once as received
												// data and once as a configuration event.
												if (this.OnDeviceConfiguration!=null)
												{
													this.OnDeviceConfiguration(this, DevReqBody.cEmiData.GetcEmiTelegram());
												}
											}
											m_ReceivedDataMutex.ReleaseMutex();
											break;

										case SvcType.ServiceTypeDeviceConfigurationAck:
											// service ack received from target
											Log.InfoLog("(DataReceiveThread) Received device configuration ACK");
											CDeviceConfigurationAckBody DevAckBody = 
												(CDeviceConfigurationAckBody)theMsg.Body;
											// Any device configuration ACK releases the writer;
											// its counter is not compared with the request that
											// was sent.
											m_ServiceAckEvent.Set();
												
											break;
									}	// switch(ServiceType)
								}	// if messageheader is supported			
							}	// nRetVal > 0
						}	// received from correct endpoint
					}	// try
					catch(ThreadAbortException)	// thread abort causes exception on CE => DON'T thread abort from within thread
					{
						System.Threading.Thread.ResetAbort();	// reset to avoid Win CE .NET exception
						// Thread aborted because of disconnect => terminate ...
						Log.InfoLog("(DataReceiveThread) ThreadAbortException");
						break;
					}	// catch ThreadAbortException
					catch(SocketException)
					{
					}	// catch SocketException
					catch(Exception e)
					{
						Sydefen.Definitions.SimpleTrace.Error("(DataReceiveThread) Unexpected exception: " + e.ToString());
						Log.ErrorLog("(DataReceiveThread) Unexpected exception: " + e.ToString());
					}	// catch Exception
				}	// while
			}   // DataReceiveThread

			#region read & write

			/// <summary>
			/// Takes the oldest buffered telegram without blocking; returns null when the buffer is
			/// empty.
			/// </summary>
			public cEmiData Read()
			{
				cEmiData theTelegram = null;
				
				m_ReceivedDataMutex.WaitOne();
				if (m_ReceivedData != null)
				{
					if (m_ReceivedData.Count > 0)
					{
						theTelegram = (cEmiData)m_ReceivedData[0];
						m_ReceivedData.RemoveAt(0);
					}
				}
				m_ReceivedDataMutex.ReleaseMutex();
				return(theTelegram);
			}	// Read

			/// <summary>
			/// Only queues the payload and returns at once. The writing thread sends it later, so
			/// send failures and missing ACKs are not reported to this caller.
			/// </summary>
			public void Write(cEmiData Telegram)
			{
				lock(writeQueue.SyncRoot)
				{
					writeQueue.Enqueue(Telegram.Data);
					WtfPacketsToWrite.Set();
				}
			}
			/// <summary>
			/// Runs on its own thread from a successful Connect until Disconnect sets
			/// writingThreadTerminate or aborts it. Telegrams are sent strictly in the order they
			/// were queued.
			/// </summary>
			private void writingThreadWorker()
			{
				try
				{
					Queue LocalPacketList = new Queue();
					while(this.writingThreadTerminate == false)
					{
						try
						{
							// The one-second timeout lets the loop notice writingThreadTerminate
							// even when nothing is queued.
							if(WtfPacketsToWrite.WaitOne(1000, true))
							{
								// We got packets to write
								lock(this.writeQueue.SyncRoot)
								{
									while(this.writeQueue.Count>0)
									{
										LocalPacketList.Enqueue(this.writeQueue.Dequeue());
									}
								}
								// Write packets to device
								while(LocalPacketList.Count>0)
								{
									this.Write((byte[])LocalPacketList.Dequeue());
								}

							}
						}
						catch(Exception exc)
						{
							// A failed telegram is logged and dropped; the loop goes on with the
							// next one instead of ending the thread.
							Sydefen.Definitions.SimpleTrace.Error(exc.ToString());
						}
					}
				}
				catch(System.Threading.ThreadAbortException)
				{
					System.Threading.Thread.ResetAbort();
				}
			}

			protected void Write(byte[] abyData)
			{
				if (m_bConnected)
				{
					int nSendRetval=0;
					byte[] abyMsg = null;

					// write data
					try
					{
						Sydefen.Definitions.SimpleTrace.Verbose("EibnetIPConnection Write ThreadID: " + System.Threading.Thread.CurrentThread.ManagedThreadId);
						// Serialises the send and wait-for-ACK cycle, so only one telegram is ever
						// waiting for an ACK and m_ServiceAckEvent and m_LastTunnelingRequest
						// belong to that telegram.
						m_SendDataMutex.WaitOne();

						switch (this.ConnectionType)
						{
							case ConnType.ConnTypeDeviceMgmtConnection:
								CDeviceConfigurationRequest dreq = new CDeviceConfigurationRequest();
								dreq.Body.ConnectionHeader.CommunicationChannelId = m_byCommunicationChannelId;
								// The outgoing counter is incremented only after a confirmed send,
								// so a telegram that fails all four attempts leaves the counter
								// unchanged and the next telegram reuses the same value.
								dreq.Body.ConnectionHeader.SequenceCounter = m_SequenceCounterOut;
								dreq.Body.cEmiData.Data = abyData;
								abyMsg = dreq.ToProtocolRep();
								bool bDevConfirm = false;
								// Up to four sends, each waiting the full configuration timeout.
								// For example, with a 10 s timeout an unanswered telegram blocks
								// the writer for about 40 s.
								for (int attempt=1;attempt <= 4; attempt++)
								{
									nSendRetval = m_localDataSocket.Send(abyMsg);
									bDevConfirm = m_ServiceAckEvent.WaitOne(Timeouts.DEVICE_CONFIGURATION_REQUEST_TIMEOUT * 1000, true);
									if (bDevConfirm)
									{
										break;	// success
									}
								}
								if (bDevConfirm)
									m_SequenceCounterOut.Inc();
								break;
							case ConnType.ConnTypeTunnelConnection:

								// create telegram
								CTunnelingRequest treq = new CTunnelingRequest();
								treq.Body.ConnectionHeader.CommunicationChannelId = m_byCommunicationChannelId;
								treq.Body.ConnectionHeader.SequenceCounter = m_SequenceCounterOut;
								treq.Body.cEmiData.Data = abyData;

								if(Log.IsInfoLogEnabled())
								{
									Log.InfoLog("(Write) Writing to channel " + m_byCommunicationChannelId + ", sequence " + m_SequenceCounterOut.Value + ", Data = " + CBufferConvert.ToString(abyData));
								}

								if (OnPreTransmitTunnelingRequest != null)
								{
									OnPreTransmitTunnelingRequest(this, ref treq);
								}

								if (OnPreTransmitConfigData != null)
								{	// hack until preconfirm event passes this parameter correctly
									cEmiTelegram tel = treq.Body.cEmiData.cEmiTel;
									OnPreTransmitConfigData(this, ref tel);
									treq.Body.cEmiData.cEmiTel = tel;
								}

								// Stored before the send so the data receive thread can compare
								// the sequence counter of an arriving ACK with it. It is cleared
								// after the wait so later ACKs no longer match.
								m_LastTunnelingRequest = treq;
								abyMsg = treq.ToProtocolRep();
								if(Log.IsInfoLogEnabled())
								{
									Log.InfoLog("(Write) Transmitting telegram to " + ((IPEndPoint)m_localDataSocket.RemoteEndPoint).Address.ToString() + ":" + ((IPEndPoint)m_localDataSocket.RemoteEndPoint).Port + ", telegram data = " + CBufferConvert.ToString(abyMsg));
								}

								// send it until ack received or out of attempts
								nSendRetval = m_localDataSocket.Send(abyMsg);
								if (nSendRetval != abyMsg.Length)
								{
									Log.ErrorLog("(Write) Could not transmit all data: " + nSendRetval + "/" + abyMsg.Length);
								}

								// wait for ack
								bool b = m_ServiceAckEvent.WaitOne(Timeouts.TUNNELING_REQUEST_TIMEOUT * 1000, true);

								// A tunneling request is sent at most twice. Without an ACK the
								// counter is not advanced and a heartbeat is forced at once,
								// rather than after the full cycle, to find out whether the link
								// is still alive.
								if (b == false)
								{
									Log.ErrorLog("(Write) No ACK received, retransmitting telegram");
									m_localDataSocket.Send(abyMsg);
									b = m_ServiceAckEvent.WaitOne(Timeouts.TUNNELING_REQUEST_TIMEOUT * 1000, true);
								}

								m_LastTunnelingRequest = null;
								if (b)
								{
									Log.InfoLog("(Write) ACK received, incrementing sequence counter");
									m_SequenceCounterOut.Inc();
								}
								else
								{
									Log.ErrorLog("(Write) No ACK received, giving up writing & trigger heartbeat");
									m_HeartbeatRequestTriggerEvent.Set();
								}	// else-not confirmed
								break;

						}	// switch

						// The mutex is released only on the normal path; an exception thrown after
						// WaitOne leaves it held by this thread.
						m_SendDataMutex.ReleaseMutex();
					}	// try
					catch(Exception e)
					{
						SimpleTrace.Error("(Write) Unexpected exception: " + e.ToString());
						Log.ErrorLog("(Write) Unexpected exception: " + e.ToString());
						throw new ApplicationException("Error writing on EIBnet/IP data channel",e);
					}	// catch Exception
				}	// connected
				else
				{
					Log.ErrorLog("(Write) Trying write on unconnected connection object");
					throw new EibnetIpConnectException("Trying to write to unconnected connection",0);
				}	// not connected
			}	// Write
			#endregion

			#region heartbeat monitoring

			/// <summary>
			/// heartbeat thread checks the connection by sending periodic connectionstate messages
			/// </summary>
			/// <remarks>
			/// heartbeat message is sent from within the thread.
			/// bCheckHeartBeat is set after an ACK is received, the field is evaluated when a new cycle has started.
			/// This means if the first heartbeat is not aknowledged (e.g. because the server received it incorrectly),
			/// it is resent after the heartbeat-cycle is over.
			/// </remarks>
			private void HeartbeatThread()
			{

				try
				{
					do
					{
						// The wait ends either after the heartbeat cycle, in seconds, or early
						// when Write signals that an ACK was missed.
						m_HeartbeatRequestTriggerEvent.WaitOne(m_nHeartbeatTime * 1000, true);

					}
					while(HeartbeatCheck() == true);

					// disconnect if heartbeat says: not alive
					m_AutoDisconnectThread = new Thread(new ThreadStart(this.AutoDisconnect));
					m_AutoDisconnectThread.Start();



				}
				catch(ThreadAbortException)
				{
					System.Threading.Thread.ResetAbort();
				}
			}	// thread

			/// <summary>
			/// sends a single heartbeat attempt
			/// </summary>
			/// <returns>true if the connection is alive (or no alive check is possible like with windows ce),
			/// false if connection is not alive.</returns>
			private bool HeartbeatCheck()
			{
				// One call may block for up to the retry count plus one times the connection state
				// timeout while waiting for replies.
				bool bConnectionAlive = false;
				int nRetvalHeartbeat=0;
				int nAttempts=0;

				if (m_bConnected)
				{
					CConnectionStateRequest csr = new CConnectionStateRequest();
					csr.Body.CommunicationChannelId = m_byCommunicationChannelId;
					csr.Body.ControlEndpoint = m_localConfigEP;
					
					// check connection state
					// in case of communication errors, attempt multiple checks
					while(!bConnectionAlive && nAttempts <= Constants.ConnectionstateRequestRetries)
					{
						bool hbRespWhileSending;

						nAttempts++;
						try
						{
							byte[] abyhb = csr.ToProtocolRep();
							if (OnPreTransmitHeartbeatRawData!=null)
							{
								OnPreTransmitHeartbeatRawData(this, ref abyhb);
							}
							// A pre-transmit handler can return null to suppress the heartbeat.
							// Setting the response event then stands in for a reply, so the check
							// uses the last stored connection state response.
							if (abyhb != null)	// send is enabled in eventhandler
							{
								Log.InfoLog("(HeartbeatCheck) Transmitting heartbeat check on channel " + csr.Body.CommunicationChannelId);
								nRetvalHeartbeat = m_localConfigSocket.Send(abyhb);
							}
							else
							{
								m_HeartbeatResponseEvent.Set();
							}
						}
						catch (Exception)
						{
							bConnectionAlive = false;
							break;
						}
						// don't wait unless send is active
						hbRespWhileSending = m_HeartbeatResponseEvent.WaitOne(Timeouts.CONNECTIONSTATE_REQUEST_TIMEOUT * 1000, true);
						if (hbRespWhileSending && (m_LastConnectionStateResponseBody != null)) //wait for heartbeat response arrival
						{
							// check if response was OK
							byte nStatus = m_LastConnectionStateResponseBody.Status;
							Log.InfoLog("Received heartbeat response on channel " + m_LastConnectionStateResponseBody.ChannelId + ", state = " + nStatus);
							if(nStatus == Convert.ToByte(CConnectionStateResponse.StatusCode.E_CONNECTION_ID))
							{
								Log.ErrorLog("Heartbeat response indicates a wrong connection ID. Set the current connection to \"not alive\".");
								bConnectionAlive = false;
								break;
							}
							else if((nStatus == Convert.ToByte(CConnectionStateResponse.StatusCode.E_DATA_CONNECTION))  // in these cases, keep connection open
								||  (nStatus == Convert.ToByte(CConnectionStateResponse.StatusCode.E_CYTEZA_CONNECTION))
								||  (nStatus == Convert.ToByte(CConnectionStateResponse.StatusCode.E_NO_ERROR))
								)
							{	// keep connection alive
								Log.InfoLog("Heartbeat response indicates no or no severe error concerning the connection. Keep connection alive.");
								bConnectionAlive = true;
							}
							else
							{	// default: not alive
								Log.ErrorLog("Heartbeat response indicates an unknown error code. Set the current connection to \"not alive\".");
								bConnectionAlive = false;
								break;
							}
							 
						}	// if 
					}	// while

					if (!bConnectionAlive)
					{
						if (OnHeartbeat!=null)
						{
							OnHeartbeat(this, false);
						}
					}

				}	// if (connected)
				// Returns false when not connected, which ends the heartbeat loop and so starts an
				// automatic disconnect.
				return(bConnectionAlive);
			}	// HeartbeatCheck
			
			#endregion
			#region property access methods
			public IPEndPoint ConfigIPEP
			{
				get
				{
					return m_remoteConfigIPEP;
				}
			}
			public DeviceInfo DevInfo
			{
				get
				{
					return(m_DeviceInfo);
				}
			}
			
			public CIpv4Hpai ConfigEP
			{
				get
				{
					return(m_remoteConfigEP);
				}
				set
				{
					m_remoteConfigEP = value;
				}
			}
			/// <summary>
			/// Assigns a new IPAddress built from the long value, replacing the address object of
			/// the existing endpoint; m_remoteConfigEP must not be null.
			/// </summary>
			public long ConfigIpAddress
			{
				get
				{
					return (IpFam.v4(m_remoteConfigEP.IpAddress));
				}
				set
				{
					m_remoteConfigEP.IpAddress = new IPAddress(value);
				}
			}
			
			public ushort ConfigPortNumber
			{
				get
				{
					return(m_remoteConfigEP.PortNumber);
				}
				set
				{
					m_remoteConfigEP.PortNumber = value;
				}
			}
			public CIpv4Hpai DataEP
			{
				get
				{
					return(m_remoteDataEP);
				}
				set
				{
					m_remoteDataEP = value;
				}
			}
			public long DataIpAddress
			{
				get
				{
					return (IpFam.v4(m_remoteDataEP.IpAddress));
				}
				set
				{
					m_remoteDataEP.IpAddress = new IPAddress(value);
				}
			}
			public ushort DataPortNumber
			{
				get
				{
					return(m_remoteDataEP.PortNumber);
				}
				set
				{
					m_remoteDataEP.PortNumber = value;
				}
			}
			public ushort IndividualAddress
			{
				get
				{
					return (m_IndivAddr);
				}
			}
			/// <summary>
			/// Cycle in seconds; it is read at the start of each wait, so changes take effect from
			/// the next heartbeat cycle.
			/// </summary>
			public int HeartbeatTime
			{
				get
				{
					return(m_nHeartbeatTime);
				}
				set
				{
					m_nHeartbeatTime = value;
				}
			}
			public ConnectionState State
			{
				get
				{
					return(m_ConnectionState);
				}
			}
			/// <summary>
			/// Throws a NullReferenceException until a connection request information object has
			/// been assigned to m_cri.
			/// </summary>
			public ConnType ConnectionType
			{
				get
				{
					return(m_cri.ConnectionType);
				}
			}
			public byte CommunicationChannelId
			{
				get
				{
					return(m_byCommunicationChannelId);
				}
			}

			#endregion

			public void SetIPAddressAndPort(string sAddress, string sPort)
			{
				try
				{
					if (m_remoteConfigEP == null)
					{
						m_remoteConfigEP = new CIpv4Hpai();
					}
					m_remoteConfigEP.IpAddress = IPAddress.Parse(sAddress);
					// The port goes through Convert.ToDecimal; a value outside ushort range or an
					// unparsable address is caught, traced and otherwise ignored, leaving the old
					// values in place.
					m_remoteConfigEP.PortNumber = (ushort)Convert.ToDecimal(sPort);
				}
				catch(Exception e)
				{
					SimpleTrace.Error(e.ToString());
				}
			}
		}
	}
}
