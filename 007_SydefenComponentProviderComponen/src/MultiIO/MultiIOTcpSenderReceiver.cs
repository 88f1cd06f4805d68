/*
 * Wraps a single IPv4 TCP socket that either connects out or listens for incoming connections, and
 * delivers received bytes either synchronously or through background threads. After Connect, Send
 * and Receive use the socket directly, or StartRecvThread runs WorkerThreadFunc, which raises
 * DataReceived for each chunk until the peer closes or Stop is called. Setting Listening to true
 * on a bound socket starts a thread that accepts connections one at a time, coordinated with the
 * accept callback through an AutoResetEvent. Errors in either thread are reported through
 * OnExceptionInReceiveThread instead of being thrown.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public class MultiIOTcpSenderReceiver : MultiIONetworkBinaryReceiver, MultiIOTcpSender
	{
        private const int RECV_BUFFER_SIZE = 4096;
        private Thread _thread;
		private Thread _threadBeginAcceptIncomingCon;
		private Socket _SokListening;
		private bool _bStopThread;
        private AutoResetEvent _eventEndAcceptReturned = new AutoResetEvent(false);

		public event IncomingBinaryData DataReceived;
		public event ExceptionNotification OnExceptionInReceiveThread;
		
		#region IMultiIOTcpSender Implementierung Members

		private int _TimeoutReceive = -1;
		public int TimeoutReceive
		{
			get { return _TimeoutReceive; }
			set { _TimeoutReceive = value; }
		}

		private IPEndPoint _SrcIpPort = new IPEndPoint(0L, 0);
		public IPEndPoint SrcIpPort
		{
			get { return _SrcIpPort; }
		}

		private IPEndPoint _RemoteHost = new IPEndPoint(0L, 0);
		public IPEndPoint DestIpPort
		{
			get { return _RemoteHost; }
		}

		/// <summary>
		/// Turning listening on needs an existing socket, uses a backlog of 5, and does nothing
		/// without a socket. Turning it off sets the stop flag and signals the event, so a waiting
		/// accept loop wakes up and ends.
		/// </summary>
		private bool _Listening;
		public bool Listening
		{
			get { return _Listening; }
			set 
			{ 
				if (value) 
				{
					if (_SokListening != null)
					{
						_SokListening.Listen(5);
						_Listening = value;
						StartAcceptIncomingConnectionThread();
					}
				}
				else
				{
					_bStopAcceptIncomingConnectionThread = true;
					_eventEndAcceptReturned.Set();
				}
			}
		}

		/// <summary>
		/// Reflects Socket.Connected, which reports the state as of the last socket operation.
		/// </summary>
		public bool Connected
		{
			get 
			{ 
				return _SokListening != null && _SokListening.Connected; 
			}
		}

		/// <summary>
		/// Any connected socket is stopped first, then a fresh blocking socket is bound to the
		/// source and connected. On failure Stop discards it and the exception is rethrown.
		/// </summary>
		public void Connect(IPEndPoint SrcIpPort, IPEndPoint DestIpPort)
		{			
			try
			{
				if (_SokListening != null && _SokListening.Connected)
				{
					Stop();
				}

				_SokListening = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		
				_SokListening.Blocking = true;
				
				_SokListening.Bind(SrcIpPort);

				_SokListening.Connect(DestIpPort);

				_RemoteHost = DestIpPort; 
				_SrcIpPort = SrcIpPort;
			}
			catch(Exception e)
			{
				Stop();

				throw e;
			}
		}

		/// <summary>
		/// Unlike the other overload, this leaves SrcIpPort as it was.
		/// </summary>
		public void Connect(IPEndPoint DestIpPort)
		{
			if (_SokListening != null && _SokListening.Connected)
			{
				Stop();
			}

			_SokListening = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		
			_SokListening.Blocking = true;

			_SokListening.Connect(DestIpPort);

			_RemoteHost = DestIpPort; 
		}

		#endregion

		#region IMultiIOProxy Implementierung Methods
		
		public void Close()
		{
			Stop();
		}

		public void Dispose()
		{
			Stop();
		}
		
		#endregion

		#region IMultiIONetworkReceiver Implementierung Methods

		public bool ReceiveThreadActive
		{
			get 
			{
				return _bIsThreadRunning;
			}
		}

		/// <summary>
		/// _bIsThreadRunning is set by the new thread itself, so ReceiveThreadActive can still read
		/// false for a moment after this returns.
		/// </summary>
		public void StartRecvThread()
		{
			if (!ReceiveThreadActive)
			{
				_bStopThread = false;
				_thread = new Thread(new ThreadStart(WorkerThreadFunc));
				_thread.Start();
			}
		}

		/// <summary>
		/// Closing the socket ends a blocking Receive in the worker, which lets Join finish. Errors
		/// while closing, such as a socket that is already null, are swallowed.
		/// </summary>
		public void Stop()
		{
			try
			{
				_bStopThread = true;
				_SokListening.Blocking = false;
				_SokListening.Close();
				_SokListening = null;
			}
			catch(Exception ex)
			{
				// wird ignoriert
			}

			if (_thread != null)
			{
				if (_thread.IsAlive)
				{
					_thread.Join();
				}
				_thread = null;
			}
		}
		#endregion

		#region IMultiIOSender Implementierung Methods

		/// <summary>
		/// Returns 0 without sending when not connected; a socket error stops the connection before
		/// the exception is rethrown.
		/// </summary>
		public int Send(byte[] bData, int nBytesToSend)
		{
			int nSend = 0;
			if (Connected)
			{
				try
				{
					nSend = _SokListening.Send(bData, 0, nBytesToSend, SocketFlags.None);			
				}
				catch(SocketException ex)
				{
					Stop();
					throw ex;
				}
			}
			return nSend;
		}

		/// <summary>
		/// Refused while the receive thread runs, because both would read from the same socket;
		/// returns 0 when not connected.
		/// </summary>
		public int Receive(byte[] bData)
		{
			int nRecv = 0;

			if (ReceiveThreadActive)
			{
				throw new MultiIOTransportException(MultiIOTransportException.TransportExceptionType.ReceiveThreadIsAlreadyListening);
			}

			if (Connected)
			{
				nRecv = _SokListening.Receive(bData);
			}
			return nRecv;
		}

		public int Receive(byte[] bData, int nMaxBytesToread)
		{
			int nRecv = 0;
			if (ReceiveThreadActive)
			{
				throw new MultiIOTransportException(MultiIOTransportException.TransportExceptionType.ReceiveThreadIsAlreadyListening);
			}
			
			if (Connected)
			{			
				nRecv = _SokListening.Receive(bData, nMaxBytesToread, SocketFlags.None);			
			}
			return nRecv;
		}
		#endregion

		#region Listening for incoming connections
		private void StartAcceptIncomingConnectionThread()
		{
			if (_threadBeginAcceptIncomingCon == null)
			{
				_bStopAcceptIncomingConnectionThread = false;
				_threadBeginAcceptIncomingCon = new Thread(new ThreadStart(WorkerThreadAcceptIncomingConnectionFunc));
				_threadBeginAcceptIncomingCon.Start();
			}
		}

		private bool _bStopAcceptIncomingConnectionThread = false;
		private bool _bIsThreadRunning = false;

		/// <summary>
		/// Each pass starts one asynchronous accept and waits until the callback signals, so only
		/// one accept is outstanding at a time.
		/// </summary>
		private void WorkerThreadAcceptIncomingConnectionFunc()
		{
			try
			{
				while (!_bStopAcceptIncomingConnectionThread)
				{
					_SokListening.BeginAccept(new AsyncCallback(AsyncBeginAcceptCallback), _SokListening);
					_eventEndAcceptReturned.WaitOne();
				}
			}
			catch(Exception ex)
			{
				if (OnExceptionInReceiveThread != null)
				{
					OnExceptionInReceiveThread(ex);
				}
			}
		}


		/// <summary>
		/// The event is set right after EndAccept so the next accept can start while this
		/// connection is read, and bReleased makes sure it is still set once if EndAccept throws.
		/// Only one Receive of up to 4096 bytes is taken from the accepted socket before it is
		/// closed, and the remote host reported is the stored DestIpPort.
		/// </summary>
		private void AsyncBeginAcceptCallback(IAsyncResult ar)
		{
			byte[] buffer = new byte[RECV_BUFFER_SIZE];
			Socket handler = null;
			bool bReleased = false;
			try
			{
				Socket acceptedSocket = (Socket)ar.AsyncState;
				handler = acceptedSocket.EndAccept(ar);
				bReleased = true;
				_eventEndAcceptReturned.Set();

				int nCount = handler.Receive(buffer,SocketFlags.None);
				if (DataReceived != null && nCount > 0)
				{
					byte[] recvBytes = new byte[nCount];
					Array.Copy(buffer, 0, recvBytes, 0, nCount);
					DataReceived(recvBytes, (IPEndPoint)_SokListening.LocalEndPoint, _RemoteHost);
				}
			}
			catch(Exception ex)
			{
				if (!bReleased)
				{
					_eventEndAcceptReturned.Set();
				}
				if (OnExceptionInReceiveThread != null)
				{
					OnExceptionInReceiveThread(ex);
				}
			}
			finally
			{
				if (handler != null)
				{
					handler.Close();
				}
			}
		}
		#endregion


		#region WorkerThreadFunc
		
		/// <summary>
		/// Loops until Receive returns 0, meaning the peer closed, or until the stop flag is seen.
		/// Each chunk is copied to an array of exactly nCount bytes; for example, 10 bytes read
		/// into the 4096-byte buffer yield a 10-byte array.
		/// </summary>
		public void WorkerThreadFunc()
        {
            byte[] recvBuffer= new byte[RECV_BUFFER_SIZE];

            int nCount = 1;

			_bIsThreadRunning = true;

			try
			{
				while (nCount > 0 && !_bStopThread)
				{	
					nCount = _SokListening.Receive(recvBuffer,SocketFlags.None);
					if (DataReceived != null && nCount > 0)
					{
						byte[] recvBytes = new byte[nCount];
						Array.Copy(recvBuffer, 0, recvBytes, 0, nCount);
						DataReceived(recvBytes, (IPEndPoint)_SokListening.LocalEndPoint, _RemoteHost);
					}
				}
			}
			catch(SocketException ex)
			{			
				if (OnExceptionInReceiveThread != null)
				{
					OnExceptionInReceiveThread(ex);
				}
			}
			catch(Exception ex)
			{			
				if (OnExceptionInReceiveThread != null)
				{
					OnExceptionInReceiveThread(ex);
				}
			}
			finally
			{
				_bIsThreadRunning = false;
			}
        }
		#endregion
	}
}
