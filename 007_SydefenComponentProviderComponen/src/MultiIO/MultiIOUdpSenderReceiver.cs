using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sydefen.Definitions;
using Sydefen.Definitions.MultiIO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    /// <summary>
    /// UDP socket with optional membership in one multicast group. Datagrams are read either
    /// through the blocking Receive or through the background receive thread, never both.
    /// </summary>
    public class MultiIOUdpSenderReceiver : MultiIONetworkBinaryReceiver, MultiIOUdpSender
    {
        #region "Constructors"
        /// <summary>
        /// Initializes a new instance of the MultiIOUdpSenderReceiver class.
        /// </summary>
        public MultiIOUdpSenderReceiver()
        {
        }
        #endregion

        #region "Private Members"
        private Thread _thread; /* Member variable to keep track of the worker thread created */
        private Socket _Sok;
        private IPEndPoint _SrcIpPort;

        /* Control variable for the RecvThread */
        private AutoResetEvent _eventStopThread = new AutoResetEvent(false);

        /// <summary>
        /// Equal to 0.0.0.0.
        /// </summary>
        private IPAddress _IpZero = new IPAddress(0);

        /* For a Multicast Data Interface */
        private IPAddress m_multicastGroupAddress;
        private bool _bIsThreadRunning; // indicates whether the receive thread is running

        #endregion"Private Members"

        #region "Public Properties"
        public event IncomingBinaryData DataReceived;
        public event ExceptionNotification OnExceptionInReceiveThread;
        public IPEndPoint SrcIpPort
        {
            get { return _SrcIpPort; }
        }
        #endregion

        #region Implementation of MultiIOUdpEntity
        /// <summary>
        /// Brings the UDP socket  in a state of listening on the socket. 
        /// </summary>
        /// <param name="SrcIpPort">The local address and port number to which to bind the socket.</param>
        public void Bind(IPEndPoint SrcIpPort)
        {
            try
            {
                // Binding again first tears down the previous socket, multicast membership and
                // receive thread.
                if (_Sok != null)
                {
                    Stop();
                }
                _Sok = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                _Sok.Blocking = true;
                _Sok.Bind(SrcIpPort);
                // Enabling broadcast lets SendTo target broadcast addresses.
                _Sok.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
                _SrcIpPort = SrcIpPort;
            }
            catch (Exception e)
            {
                // The partly set up socket is closed before rethrowing. _SrcIpPort stays null, so
                // multicast calls see an unbound instance.
                Stop();  // clean up an abandoned UDP socket
                throw e;
            }
        }

        /// <summary>
        /// Subscribes the current interface to the specifed Multicast listgroup.
        /// </summary>
        /// <param name="Address">The local address which asked for multicast group membership.</param>
        public void AddMulticastMembership(IPAddress Address)
        {
            if (null == Address)
            {
                throw new ArgumentNullException();
            }
            // Only class D addresses can be joined, and only after Bind.
            if (MultiIOTransportHelper.IsClassDAddress(Address))
            {
                if (_Sok != null && _SrcIpPort != null)
                {
                    if (!_SrcIpPort.Equals(_IpZero))
                    {
                        // The group is joined on the interface of the bound local address. Only
                        // one group is remembered, so a second join overwrites it, and Drop leaves
                        // only the last one.
                        MulticastOption mcastOption = new MulticastOption(Address, _SrcIpPort.Address);
                        _Sok.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, mcastOption);
                        m_multicastGroupAddress = Address;
                    }
                }
                else
                {
                    throw new MultiIOTransportException(MultiIOTransportException.TransportExceptionType.MulticastMembershipJoinBeforeSocketBind);
                }
            }
            else
            {
                throw new MultiIOTransportException(MultiIOTransportException.TransportExceptionType.MulticastGroupAddressNotClassD);
            }
        }

        /// <summary>
        /// Releases the subscribed multicast group.
        /// </summary>
        public void DropMulticastMembership()
        {
            if (null != m_multicastGroupAddress)
            {
                if (_Sok != null && _SrcIpPort != null)
                {
                    if (!_SrcIpPort.Equals(_IpZero))
                    {
                        MulticastOption mcastOption = new MulticastOption(m_multicastGroupAddress, _SrcIpPort.Address);
                        _Sok.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.DropMembership, mcastOption);
                        // The group is cleared only after a successful drop. Without a group,
                        // DropMulticastMembership does nothing.
                        m_multicastGroupAddress = null;
                    }
                }
                else
                {
                    throw new MultiIOTransportException(MultiIOTransportException.TransportExceptionType.MulticastMembershipJoinBeforeSocketBind);
                }
            }
        }

        /// <summary>
        /// Closes the current socket and releases all resources.
        /// </summary>
        public void Close()
        {
            Stop();  /* stop and give back resources */
        }

        public bool ReceiveThreadActive { get { return _bIsThreadRunning; } }

        #endregion

        /// <summary>
		/// Start worker thread that will call proc DataReceived()
		/// for incoming data
		/// </summary>
        public void StartRecvThread()
        {
            if (!ReceiveThreadActive)
            {
                // Clears a stop signal left over from an earlier Stop.
                _eventStopThread.Reset();
                _thread = new Thread(new ThreadStart(WorkerThreadFunc));
                _thread.Start();
            }
        }

        /// <summary>
        /// End the interactions
        /// </summary>
        public void Stop()
        {
            try
            {
                // Membership must be dropped while _SrcIpPort and the socket still exist. Its
                // errors are ignored so teardown always continues.
                DropMulticastMembership();  // if a multicast member, drop membership
            }
            catch (Exception)
            {
            }
            _SrcIpPort = null;
            if (_Sok != null)
            {
                // The event is only checked between datagrams. Closing the socket is what ends a
                // blocked ReceiveFrom in the worker, whose exception then stops the loop.
                _Sok.Blocking = false;
                _eventStopThread.Set();  // Stop the Recvthread
                _Sok.Close();
                _Sok = null;
            }
            if (null != _thread)
            {
                if (_thread.IsAlive)
                {
                    // Join waits for the worker to finish, so Stop must not be called from the
                    // receive thread itself, including from its exception handler.
                    _thread.Join();
                }
                _thread = null;
            }
        }

        /// <summary>
        /// Transmits binary data
        /// </summary>
        /// <param name="bData">Data to transmit</param>
        /// <param name="RemoteHost">Destination IP endpoint</param>
        /// <returns>Number of bytes transmitted</returns>
        public int SendTo(byte[] bData, int nBytesToSend, IPEndPoint RemoteHost)
        {
            // Throws before Bind, because _Sok is null then.
            return _Sok.SendTo(bData, nBytesToSend, SocketFlags.None, RemoteHost);
        }

        /// <summary>
        /// Receive blocking function
        /// </summary>
        /// <param name="RemoteIpPort">Source IP header</param>
        /// <returns></returns>
        public byte[] Receive(ref IPEndPoint RemoteIpPort)
        {
            if (ReceiveThreadActive)
            {
                throw new MultiIOTransportException(MultiIOTransportException.TransportExceptionType.ReceiveThreadIsAlreadyListening);
            }
            // A fixed 2048-byte buffer; a larger datagram does not fit.
            byte[] bData = new byte[2048];
            byte[] bReceivedData = null;
            EndPoint RemoteEp = RemoteIpPort;
            int nBytesReceived = _Sok.ReceiveFrom(bData, ref RemoteEp);
            RemoteIpPort = (IPEndPoint)RemoteEp;
            // Returns null for a zero-length datagram. Otherwise the result is trimmed to the
            // received length, for example 100 bytes out of 2048.
            if (nBytesReceived > 0)
            {
                bReceivedData = new byte[nBytesReceived];
                Array.Copy(bData, 0, bReceivedData, 0, nBytesReceived);
            }
            return bReceivedData;
        }

        /// <summary>
        /// Thread worker function, being called upon StartRecvThread()
        /// </summary>
        public void WorkerThreadFunc()
        {
            byte[] bData = new byte[2048];
            byte[] bReceivedData;
            int nBytesReceived = 0;
            _bIsThreadRunning = true;
            try
            {
                // Polls the stop event for 10 ms before each receive.
                while (_eventStopThread.WaitOne(10, false) == false)
                {
                    // The endpoint is rebuilt on every pass; ReceiveFrom overwrites it with the
                    // sender's address.
                    EndPoint RemoteEp = new IPEndPoint(_SrcIpPort.Address, _SrcIpPort.Port);
                    nBytesReceived = _Sok.ReceiveFrom(bData, ref RemoteEp);
                    if ((nBytesReceived > 0) && (DataReceived != null))
                    {
                        // A new array is made for each datagram because bData is reused on the
                        // next pass.
                        bReceivedData = new byte[nBytesReceived];
                        Array.Copy(bData, 0, bReceivedData, 0, nBytesReceived);
                        DataReceived(bReceivedData, _SrcIpPort, (IPEndPoint)RemoteEp);
                    }
                }
            }
            catch (SocketException e)
            {
                if (OnExceptionInReceiveThread != null)
                {
                    OnExceptionInReceiveThread(e);
                }
            }
            catch (Exception e)
            {
                if (OnExceptionInReceiveThread != null)
                {
                    OnExceptionInReceiveThread(e);
                }
            }
            finally
            {
                // Cleared on every exit path so StartRecvThread can start a new thread.
                _bIsThreadRunning = false;
            }
        }
    }
}
