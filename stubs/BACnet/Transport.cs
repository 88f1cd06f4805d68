// Stand-in for the BACnet library (System.IO.BACnet): the transports a BacnetClient runs on. BACnet/IP over UDP
// (Annex J: the BVLC header 0x81, function, length; original unicast 0x0A, original broadcast 0x0B, forwarded NPDU
// 0x04) is real. BACnet/IPv6, BACnet Ethernet (a raw network interface) and BACnet Secure Connect (WebSocket hubs
// with certificates) are not in the stand-in: starting them throws NotSupportedException.
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace System.IO.BACnet
{
    /// <summary>A link a BacnetClient sends its NPDUs over and receives them from.</summary>
    public interface IBacnetTransport : IDisposable
    {
        /// <summary>Raised for each NPDU received: the bytes, where it starts, its length and the sender.</summary>
        event Action<IBacnetTransport, byte[], int, int, BacnetAddress> MessageRecieved;

        void Start();

        /// <summary>Sends an NPDU to an address; null broadcasts it.</summary>
        void Send(byte[] npdu, int length, BacnetAddress receiver);

        int MaxBufferLength { get; }
    }

    /// <summary>BACnet/IP over UDP (IPv4).</summary>
    public class BacnetIpUdpProtocolTransport : IBacnetTransport
    {
        readonly int _port;
        readonly bool _exclusivePort;
        readonly bool _dontFragment;
        readonly int _maxPayload;
        readonly string _localEndpoint;
        UdpClient _udp;
        Thread _receiver;
        volatile bool _stopped;

        public event Action<IBacnetTransport, byte[], int, int, BacnetAddress> MessageRecieved;

        public BacnetIpUdpProtocolTransport(int port, bool useExclusivePort = false, bool dontFragment = false, int maxPayload = 1472, string localEndpointIp = "")
        {
            _port = port;
            _exclusivePort = useExclusivePort;
            _dontFragment = dontFragment;
            _maxPayload = maxPayload;
            _localEndpoint = localEndpointIp;
        }

        public int MaxBufferLength => _maxPayload <= 0 ? 1472 : _maxPayload;

        /// <summary>The UDP port the transport is bound to (after Start).</summary>
        public int LocalPort => ((IPEndPoint)_udp.Client.LocalEndPoint).Port;

        IPAddress LocalAddress => string.IsNullOrEmpty(_localEndpoint) || !IPAddress.TryParse(_localEndpoint, out IPAddress a) ? IPAddress.Any : a;

        public void Start()
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            if (!_exclusivePort)
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.EnableBroadcast = true;
            socket.DontFragment = _dontFragment;
            socket.Bind(new IPEndPoint(LocalAddress, _port));
            _udp = new UdpClient { Client = socket };
            _receiver = new Thread(ReceiveLoop) { IsBackground = true, Name = "BACnet/IP receiver" };
            _receiver.Start();
        }

        void ReceiveLoop()
        {
            while (!_stopped)
            {
                try
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = _udp.Receive(ref from);
                    if (data.Length < 4 || data[0] != 0x81)
                        continue;
                    int length = (data[2] << 8) | data[3];
                    int offset = 4;
                    if (data[1] == 0x04 && data.Length >= 10)
                    {
                        // Forwarded NPDU: the original sender stands after the header.
                        from = new IPEndPoint(new IPAddress(new[] { data[4], data[5], data[6], data[7] }), (data[8] << 8) | data[9]);
                        offset = 10;
                    }
                    else if (data[1] != 0x0A && data[1] != 0x0B)
                        continue;
                    MessageRecieved?.Invoke(this, data, offset, Math.Min(length, data.Length) - offset, new BacnetAddress(from));
                }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { if (_stopped) return; }
                catch (Exception) { if (_stopped) return; }
            }
        }

        public void Send(byte[] npdu, int length, BacnetAddress receiver)
        {
            bool broadcast = receiver?.EndPoint == null;
            byte[] frame = new byte[length + 4];
            frame[0] = 0x81;
            frame[1] = (byte)(broadcast ? 0x0B : 0x0A);
            frame[2] = (byte)(frame.Length >> 8);
            frame[3] = (byte)frame.Length;
            Array.Copy(npdu, 0, frame, 4, length);
            IPEndPoint target = broadcast ? new IPEndPoint(BroadcastAddress(), _port) : receiver.EndPoint;
            _udp.Send(frame, frame.Length, target);
        }

        /// <summary>The local broadcast: the loopback net's broadcast for a loopback endpoint, else the limited
        /// broadcast.</summary>
        IPAddress BroadcastAddress() => IPAddress.IsLoopback(LocalAddress) ? IPAddress.Parse("127.255.255.255") : IPAddress.Broadcast;

        public void Dispose()
        {
            _stopped = true;
            try { _udp?.Close(); } catch (Exception) { }
        }

        public override string ToString() => "Udp:" + _port;
    }

    /// <summary>BACnet/IPv6: not in the stand-in.</summary>
    public class BacnetIpV6UdpProtocolTransport : NotSupportedTransport
    {
        public BacnetIpV6UdpProtocolTransport(int port, int vMac = -1, bool useExclusivePort = false, bool dontFragment = false, int maxPayload = 1472, string localEndpointIp = "")
            : base("BACnet/IPv6") { }
    }

    /// <summary>BACnet Ethernet (ISO 8802-3 on a raw interface): not in the stand-in.</summary>
    public class BacnetEthernetProtocolTransport : NotSupportedTransport
    {
        public BacnetEthernetProtocolTransport(string friendlyDeviceName) : base("BACnet Ethernet") { }
    }

    /// <summary>BACnet Secure Connect: not in the stand-in.</summary>
    public class BACnetTransportSecureConnect : NotSupportedTransport
    {
        public BACnetTransportSecureConnect(BACnetSCConfigChannel config) : base("BACnet Secure Connect") { }
    }

    /// <summary>The settings of a BACnet Secure Connect link.</summary>
    public class BACnetSCConfigChannel
    {
        public bool DirectConnect;
        public string primaryHubURI;
        public string failoverHubURI;
        public string OwnCertificateFile;
        public string OwnCertificateFilePassword;
        public string UUID;
        public bool ValidateHubCertificate;
        public string ThrustedCertificatesFile;
    }

    /// <summary>A transport the stand-in does not speak: Start throws.</summary>
    public abstract class NotSupportedTransport : IBacnetTransport
    {
        readonly string _name;

        protected NotSupportedTransport(string name)
        {
            _name = name;
        }

        public event Action<IBacnetTransport, byte[], int, int, BacnetAddress> MessageRecieved { add { } remove { } }

        public int MaxBufferLength => 1472;

        public void Start() => throw new NotSupportedException(_name + " is not in the BACnet stand-in.");

        public void Send(byte[] npdu, int length, BacnetAddress receiver) => throw new NotSupportedException(_name + " is not in the BACnet stand-in.");

        public void Dispose() { }
    }
}
