// Plain stand-in for the SIP exchange that the PBX component hosts (SydefenPBX, whose SIP engine
// is not in the tree and no registry serves): it takes the users of the PBX user table, holds the
// SIP port (UDP) on the local address while it runs and reports what it does and each SIP request
// it receives on OnSendMessage. It registers no phones and connects no calls.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sydefen.Definitions;
using Sydefen.Definitions.PBX;
using Sydefen.Utils.Database.PBX;

namespace Sydefen.ComponentProvider.Components.PBX
{
    /// <summary>
    /// The exchange on the local address: Port is the SIP port, the two numbers of the constructor
    /// and of Reinitialize the range of the media ports. Start and Stop may be called more than
    /// once.
    /// </summary>
    public class SydefenPBX
    {
        private readonly string _LocalAddress;
        private int _MinMediaPort;
        private int _MaxMediaPort;
        private SipUserInfoContainer _Users = new SipUserInfoContainer();
        private UdpClient _Socket;

        /// <summary>
        /// Messages of the exchange (started, stopped, requests received, errors).
        /// </summary>
        public event Action<string> OnSendMessage;

        public SydefenPBX(string localAddress, int minMediaPort, int maxMediaPort)
        {
            _LocalAddress = localAddress;
            _MinMediaPort = minMediaPort;
            _MaxMediaPort = maxMediaPort;
        }

        public int Port { get; set; } = 5060;

        public bool IsRunning
        {
            get { return _Socket != null; }
        }

        /// <summary>
        /// Takes the users from the PBX user table.
        /// </summary>
        public void SetUserInfo(PBXDatabaseAccessLayer dataAccessLayer)
        {
            _Users = dataAccessLayer.GetUserInfoContainer();
        }

        public int UserAccountCount()
        {
            return _Users.Count;
        }

        /// <summary>
        /// Holds the SIP port; a port that cannot be had is reported, not thrown.
        /// </summary>
        public void Start()
        {
            if (_Socket != null)
            {
                return;
            }
            try
            {
                UdpClient socket = new UdpClient(new IPEndPoint(IPAddress.Parse(_LocalAddress), Port));
                _Socket = socket;
                new Thread(() => Receive(socket)) { IsBackground = true, Name = "SydefenPBX" }.Start();
                Send(string.Format("PBX started on {0}:{1} (media ports {2}-{3}), {4} users", _LocalAddress, Port,
                    _MinMediaPort, _MaxMediaPort, _Users.Count));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("SydefenPBX Start: " + ex.Message);
                Send("PBX not started on " + _LocalAddress + ":" + Port + ": " + ex.Message);
            }
        }

        public void Stop()
        {
            UdpClient socket = _Socket;
            _Socket = null;
            if (socket != null)
            {
                socket.Close();
                Send("PBX stopped");
            }
        }

        /// <summary>
        /// Takes the media port range again; a running exchange is started again with it.
        /// </summary>
        public void Reinitialize(int minMediaPort, int maxMediaPort)
        {
            bool running = IsRunning;
            Stop();
            _MinMediaPort = minMediaPort;
            _MaxMediaPort = maxMediaPort;
            if (running)
            {
                Start();
            }
        }

        private void Receive(UdpClient socket)
        {
            try
            {
                while (true)
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    string request = Encoding.UTF8.GetString(socket.Receive(ref from));
                    int end = request.IndexOf('\r');
                    Send("SIP request from " + from + ": " + (end < 0 ? request : request.Substring(0, end)));
                }
            }
            catch (SocketException)
            {
                // stopped
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Send(string message)
        {
            Action<string> handler = OnSendMessage;
            if (handler != null)
            {
                handler(message);
            }
        }
    }
}
