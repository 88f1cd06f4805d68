/*
 * Sends and receives EIBnet/IP routing frames over UDP multicast. Enable opens a socket, joins the
 * multicast group and starts a background receive loop. Write then wraps cEMI data in a routing
 * indication and sends it to the group; before Enable, or after Disable, Write throws. The receive
 * loop drops packets from the local interface address and parses the rest. It raises OnRoutingInd
 * or OnRoutingLostMessageInd on the receive thread. Disable leaves the group, closes the socket,
 * and ends that thread. The open flag m_bOpen is shared by Write, Enabled and Disable.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Sydefen.CYTEZA.Eibnet
{
    public class CRoutingConnection
    {
        protected IPAddress m_LocalInterfaceAddress = CEibnetIpConnection.GetDefaultLocalIpAddress();
        /// <summary>
        /// Starts at the same value as Constants.EibnetMCPort but is set independently by the
        /// constructors.
        /// </summary>
        private int _MCPort = 3671;

        public CRoutingConnection()
        {
        }
        public CRoutingConnection(IPAddress RoutingMulticastAddress, int MCPort)
        {
            m_RoutingMulticastAddress = RoutingMulticastAddress;
            _MCPort = MCPort;
        }

        public CRoutingConnection(IPAddress RoutingMulticastAddress, IPAddress LocalInterfaceAddressParam, int MCPort)
        {
            m_RoutingMulticastAddress = RoutingMulticastAddress;
            LocalInterfaceAddress = LocalInterfaceAddressParam;
            _MCPort = MCPort;
        }
        public void Enable()
        {
            // The group endpoint is captured here, so a later change to the address or port only
            // reaches sends after Enable runs again.
            m_groupEP = new IPEndPoint(m_RoutingMulticastAddress, _MCPort);
            if (!m_LocalInterfaceAddress.Equals(IPAddress.Parse("127.0.0.1")))
            {
                try
                {
                    m_RoutingSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    // ReuseAddress is set before Bind so the port can be shared with other sockets
                    // bound to it; the socket binds to all interfaces and joins the group on the
                    // default interface.
                    m_RoutingSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
                    m_RoutingSocket.Bind(new IPEndPoint(IPAddress.Any, _MCPort));
                    m_RoutingSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(m_RoutingMulticastAddress, IPAddress.Any));
                    m_RoutingSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 64);

                    m_ReceiveThread = new Thread(new ThreadStart(ReceiveThread));
                    m_ReceiveThread.Start();
                    // The flag is set only after the thread starts, so Write keeps rejecting sends
                    // until setup has completed without an exception.
                    m_bOpen = true;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                throw new ApplicationException("Local IP address is localhost, maybe computer is not connected to a network.");
            }
        }

        /// <summary>
        /// Clearing m_bOpen first makes concurrent Write calls throw instead of using a socket
        /// being closed. Closing the socket makes the blocked receive fail, and the loop returns on
        /// ObjectDisposedException. After a short pause, Abort ends the thread if it has not yet
        /// left, and ResetAbort in the thread absorbs that abort.
        /// </summary>
        public void Disable()
        {
            if (m_bOpen)
            {
                m_bOpen = false;
                m_RoutingSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.DropMembership, new MulticastOption(m_RoutingMulticastAddress, IPAddress.Any));
                m_RoutingSocket.Shutdown(SocketShutdown.Both);
                m_RoutingSocket.Close();
                Thread.Sleep(100);  // give thread time to close socket before killing thread
                m_ReceiveThread.Abort();
                m_ReceiveThread = null;
                m_RoutingSocket = null;
            }
        }
        public void Write(cEmiTelegram Telegram)
        {
            Write(Telegram.Data);
        }

        /// <summary>
        /// The payload goes into the cEMI data of a new routing indication, which serializes header
        /// and body into one datagram sent to the group endpoint.
        /// </summary>
        public void Write(byte[] abyData)
        {
            if (m_bOpen)
            {
                CRoutingIndication RoutingIndication = new CRoutingIndication();
                RoutingIndication.Body.cEMIData.Data = abyData;
                byte[] abyPacket;
                abyPacket = RoutingIndication.ToProtocolRep();

                m_RoutingSocket.SendTo(abyPacket, m_groupEP);
            }
            else
            {
                throw new ApplicationException("Routing not enabled!");
            }
        }
        /// <summary>
        /// Loops until the socket is disposed. Any SocketException is treated as zero bytes
        /// received, followed by a 1 ms pause, and the loop continues. Datagrams longer than the
        /// 1024-byte buffer do not arrive complete.
        /// </summary>
        protected void ReceiveThread()
        {
            try
            {
                EndPoint SenderEP = new IPEndPoint(0, 0);
                int nNumberOfBytesReceived = 0;
                byte[] abyMsgBuf = new byte[1024];
                byte[] abyMsg = null;
                while (true)
                {
                    try
                    {
                        nNumberOfBytesReceived = m_RoutingSocket.ReceiveFrom(abyMsgBuf, ref SenderEP);
                    }
                    catch (ObjectDisposedException)
                    {
                        Sydefen.Definitions.SimpleTrace.Info("ReceiveThread aborted: socket was closed");
                        return; // stop
                    }
                    catch (SocketException E)
                    {
                        E.ToString();
                        nNumberOfBytesReceived = 0;
                        Thread.Sleep(1);
                    }
                    if (nNumberOfBytesReceived > 0)
                    {
                        if (!((IPEndPoint)SenderEP).Address.Equals(m_LocalInterfaceAddress))
                        {
                            // The received bytes are copied into an array of exact length, because
                            // parsing consumes the whole list and would otherwise read leftover
                            // buffer content.
                            abyMsg = new byte[nNumberOfBytesReceived];
                            for (int i = 0; i < nNumberOfBytesReceived; i++)
                            {
                                abyMsg[i] = abyMsgBuf[i];
                            }
                            try
                            {
                                // The first parse only identifies the service type; the packet is
                                // parsed again below by the matching routing class to reach its
                                // typed fields.
                                CEibnetIpMsg Msg = new CEibnetIpMsg(abyMsg);
                                CEibnetIpMsgHeader10 Header10 = null;
                                switch (Msg.Header.MsgHeaderVersion)
                                {
                                    case EibnetIpMsgHeaderVersion.EibnetIpMsgHeaderS06V10:
                                        Header10 = (CEibnetIpMsgHeader10)Msg.Header;
                                        break;
                                    default:
                                        break;
                                }
                                try
                                {
                                    // If the header is not version 1.0, Header10 stays null and
                                    // this dereference throws; the inner catch drops the packet.
                                    // Service types other than the two routing ones fall through
                                    // and are ignored.
                                    switch (Header10.ServiceType)
                                    {
                                        case SvcType.ServiceTypeRoutingIndication:
                                            CRoutingIndication RecRoutingInd = new CRoutingIndication(abyMsg);
                                            if (OnRoutingInd != null)
                                            {
                                                OnRoutingInd((IPEndPoint)SenderEP, RecRoutingInd.Body.cEMIData.cEmiTel);
                                            }
                                            break;
                                        case SvcType.ServiceTypeRoutingLostMessage:
                                            CRoutingLostMessage RecRoutingLost = new CRoutingLostMessage(abyMsg);
                                            if (OnRoutingLostMessageInd != null)
                                            {
                                                OnRoutingLostMessageInd((IPEndPoint)SenderEP, RecRoutingLost.Body.LostMessageInfo.DeviceState, RecRoutingLost.Body.LostMessageInfo.LostMessageCount);
                                            }
                                            break;
                                    }
                                }
                                catch (Exception) // ignore invalid packets;
                                {
                                }
                            }
                            catch (Exception) // ignore invalid packets;
                            {
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();
            }
        }


        public bool Enabled
        {
            get
            {
                return m_bOpen;
            }
        }
        public IPAddress RoutingMulticastAddress
        {
            get
            {
                return m_RoutingMulticastAddress;
            }
            set
            {
                // Changing the address while enabled runs Disable and Enable so the socket leaves
                // the old group and joins the new one; when disabled, the value is only stored for
                // the next Enable.
                if (!m_RoutingMulticastAddress.Equals(value))
                {
                    if (this.Enabled)
                    {
                        this.Disable();
                        m_RoutingMulticastAddress = value;
                        this.Enable();
                    }
                    else
                    {
                        m_RoutingMulticastAddress = value;
                    }
                }
            }
        }
        public delegate void RoutingLostMessageHandler(IPEndPoint SourceIPEP, byte DeviceState, int NumberOfLostMessages);
        public delegate void cEmiDataHandler(IPEndPoint SourceIPEP, cEmiTelegram Telegram);

        /// <summary>
        /// Handlers are called on the receive thread, not the thread that called Enable, and any
        /// exception they throw is swallowed with the packet.
        /// </summary>
        public event cEmiDataHandler OnRoutingInd = null;
        public event RoutingLostMessageHandler OnRoutingLostMessageInd = null;

        protected Thread m_ReceiveThread;

        protected Socket m_RoutingSocket;
        /// <summary>
        /// Defaults to Constants.EibnetMCAddr unless a constructor or the property sets another
        /// group.
        /// </summary>
        protected IPAddress m_RoutingMulticastAddress = Constants.EibnetMCAddr;
        public IPAddress LocalInterfaceAddress
        {
            get
            {
                return m_LocalInterfaceAddress;
            }
            // A change while enabled takes effect at once for the own-packet filter, but the
            // loopback check only runs at the next Enable.
            set
            {
                m_LocalInterfaceAddress = value;
            }
        }
        protected IPEndPoint m_groupEP;
        protected bool m_bOpen;
    }// class
}// namespace
