// Stand-in for the KNX SDK (Cyteza.Falcon.ManufacturerSdk.CytezaBus): a connection to a KNX bus through a KNXnet/IP
// interface, over UDP. Tunneling: CONNECT, TUNNELING_REQUEST/ACK with cEMI L_Data.req/.con/.ind, CONNECTIONSTATE
// heartbeat, DISCONNECT. Routing: ROUTING_INDICATION datagrams on the multicast group. USB interfaces cannot be
// reached (none is attached here); the manufacturer unlock accepts no key.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Cyteza.Falcon.Configuration;
using Cyteza.Falcon.DataSecurity;
using Cyteza.Falcon.Discovery;

namespace Cyteza.Falcon.ManufacturerSdk
{
    /// <summary>Configuration the interface gave this connection.</summary>
    public class InterfaceConfiguration
    {
        public InterfaceConfiguration(IndividualAddress individualAddress)
        {
            IndividualAddress = individualAddress;
        }

        public IndividualAddress IndividualAddress { get; private set; }
    }

    public class CytezaBus : IDisposable
    {
        private const int ResponseTimeoutMs = 3000;
        private const int HeartbeatIntervalMs = 60000;

        private readonly ConnectorParameters _parameters;
        private readonly object _sync = new object();
        private UdpClient _udp;
        private IPEndPoint _controlEndPoint;
        private IPEndPoint _dataEndPoint;
        private byte _channelId;
        private byte _sendSequence;
        private byte _expectedReceiveSequence;
        private TaskCompletionSource<byte[]> _pendingResponse;
        private ushort _pendingService;
        private TaskCompletionSource<bool> _pendingAck;
        private TaskCompletionSource<bool> _pendingConfirm;
        private readonly List<KeyValuePair<GroupAddress, TaskCompletionSource<GroupValue>>> _pendingReads = new List<KeyValuePair<GroupAddress, TaskCompletionSource<GroupValue>>>();
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);
        private Timer _heartbeat;
        private Thread _receiveThread;
        private BusConnectionState _state = BusConnectionState.Idle;

        public CytezaBus(ConnectorParameters parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            _parameters = parameters;
        }

        public event EventHandler<EventArgs> ConnectionStateChanged;
        public event EventHandler<GroupEventArgs> GroupMessageReceived;
        public event EventHandler<CytezaMessageEventArgs> CytezaMessageReceived;

        public BusConnectionState ConnectionState { get { return _state; } }
        public InterfaceConfiguration InterfaceConfiguration { get; private set; }
        public GroupCommunicationSecurity GroupCommunicationSecurity { get; set; }
        public DeviceCommunicationSecurity DeviceCommunicationSecurity { get; set; }

        /// <summary>Unlocks the manufacturer functions of the SDK. No manufacturer key is accepted here: always false.</summary>
        public static bool Unlock(uint manufacturerId, uint id, Func<byte[], byte[]> challengeResponse, string keyFile)
        {
            return false;
        }

        /// <summary>USB interfaces attached to this machine: none can be reached through this stand-in.</summary>
        public static IEnumerable<UsbDeviceDiscoveryResult> GetAttachedUsbDevices()
        {
            return new UsbDeviceDiscoveryResult[0];
        }

        public void Connect()
        {
            ConnectAsync().GetAwaiter().GetResult();
        }

        public async Task ConnectAsync()
        {
            if (_state == BusConnectionState.Connected)
                return;
            SetState(BusConnectionState.Connecting);
            try
            {
                var tunneling = _parameters as IpTunnelingConnectorParameters;
                var routing = _parameters as IpRoutingConnectorParameters;
                if (tunneling != null)
                    await ConnectTunnelingAsync(tunneling).ConfigureAwait(false);
                else if (routing != null)
                    ConnectRouting(routing);
                else
                    throw new ConnectorException("NoDevice", "No KNX USB interface is attached.");
                SetState(BusConnectionState.Connected);
            }
            catch
            {
                CloseSocket();
                SetState(BusConnectionState.Disconnected);
                throw;
            }
        }

        private async Task ConnectTunnelingAsync(IpTunnelingConnectorParameters p)
        {
            if (p.ProtocolType == KnxnetIp.IpProtocol.Tcp)
                throw new ConnectorException("NotSupported", "KNXnet/IP over TCP is not supported; use UDP.");
            IPAddress host;
            if (!IPAddress.TryParse(p.HostAddress, out host))
                host = Dns.GetHostAddresses(p.HostAddress)[0];
            _controlEndPoint = new IPEndPoint(host, p.IpPort);
            _sendSequence = 0;
            _expectedReceiveSequence = 0;
            _udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
            IPEndPoint local = p.UseNat ? null : new IPEndPoint(LocalAddressFor(host), ((IPEndPoint)_udp.Client.LocalEndPoint).Port);
            StartReceiving();

            byte[] cri = { 0x04, 0x04, 0x02, 0x00 };   // tunnel connection, link layer
            byte[] response = await RequestAsync(Frames.ConnectResponse,
                Frames.Frame(Frames.ConnectRequest, Frames.Hpai(local), Frames.Hpai(local), cri)).ConfigureAwait(false);
            if (response == null)
                throw new ConnectorException("NoResponse", "The interface " + _controlEndPoint + " did not answer the connect request.");
            if (response[1] != 0)
                throw new ConnectorException("ConnectionRefused", "The interface refused the connection (status 0x" + response[1].ToString("X2") + ").");
            var ia = new IndividualAddress((ushort)((response[12] << 8) | response[13]));
            InterfaceConfiguration = new InterfaceConfiguration(ia);
            _heartbeat = new Timer(Heartbeat, null, HeartbeatIntervalMs, HeartbeatIntervalMs);
        }

        private void ConnectRouting(IpRoutingConnectorParameters p)
        {
            _udp = new UdpClient();
            _udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _udp.Client.Bind(new IPEndPoint(IPAddress.Any, p.IpPort));
            if (p.LocalIPAddress != null)
                _udp.JoinMulticastGroup(p.MulticastAddress, p.LocalIPAddress);
            else
                _udp.JoinMulticastGroup(p.MulticastAddress);
            _udp.MulticastLoopback = true;
            _dataEndPoint = new IPEndPoint(p.MulticastAddress, p.IpPort);
            InterfaceConfiguration = new InterfaceConfiguration(p.CytezaAddress);
            StartReceiving();
        }

        /// <summary>Sends a group value write; true once the interface confirmed it (tunneling) or it was sent (routing).</summary>
        public bool WriteGroupValue(GroupAddress address, GroupValue value, MessagePriority priority = MessagePriority.Low)
        {
            return WriteGroupValueAsync(address, value, priority, CancellationToken.None).GetAwaiter().GetResult();
        }

        public Task<bool> WriteGroupValueAsync(GroupAddress address, GroupValue value, MessagePriority priority = MessagePriority.Low, CancellationToken cancellationToken = default(CancellationToken))
        {
            return SendGroupAsync(GroupEventType.ValueWrite, address, value, priority, cancellationToken);
        }

        /// <summary>Sends a group value read request; the answer comes as a GroupMessageReceived event.</summary>
        public bool RequestGroupValue(GroupAddress address, MessagePriority priority = MessagePriority.Low)
        {
            return SendGroupAsync(GroupEventType.ValueRead, address, null, priority, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>Sends a read request and waits for the response; null if none came in time.</summary>
        public async Task<GroupValue> ReadGroupValueAsync(GroupAddress address, MessagePriority priority = MessagePriority.Low, CancellationToken cancellationToken = default(CancellationToken))
        {
            var tcs = new TaskCompletionSource<GroupValue>();
            var entry = new KeyValuePair<GroupAddress, TaskCompletionSource<GroupValue>>(address, tcs);
            lock (_pendingReads)
                _pendingReads.Add(entry);
            try
            {
                if (!await SendGroupAsync(GroupEventType.ValueRead, address, null, priority, cancellationToken).ConfigureAwait(false))
                    return null;
                Task done = await Task.WhenAny(tcs.Task, Task.Delay(ResponseTimeoutMs, cancellationToken)).ConfigureAwait(false);
                return done == tcs.Task ? tcs.Task.Result : null;
            }
            finally
            {
                lock (_pendingReads)
                    _pendingReads.Remove(entry);
            }
        }

        private async Task<bool> SendGroupAsync(GroupEventType type, GroupAddress address, GroupValue value, MessagePriority priority, CancellationToken cancellationToken)
        {
            if (_state != BusConnectionState.Connected)
                throw new ConnectorException("NotConnected", "The bus is not connected.");
            IndividualAddress source = InterfaceConfiguration.IndividualAddress;
            if (_parameters is IpRoutingConnectorParameters)
            {
                byte[] cemi = Frames.GroupCemi(Frames.LDataInd, source, address, type, value, priority);
                Send(Frames.Frame(Frames.RoutingIndication, cemi));
                return true;
            }

            await _sendLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                byte[] request = Frames.GroupCemi(Frames.LDataReq, new IndividualAddress(0), address, type, value, priority);
                for (int attempt = 0; attempt < 2; attempt++)
                {
                    var ack = new TaskCompletionSource<bool>();
                    var confirm = new TaskCompletionSource<bool>();
                    lock (_sync)
                    {
                        _pendingAck = ack;
                        _pendingConfirm = confirm;
                    }
                    Send(Frames.Frame(Frames.TunnelingRequest, new byte[] { 0x04, _channelId, _sendSequence, 0x00 }, request));
                    if (await Task.WhenAny(ack.Task, Task.Delay(1000, cancellationToken)).ConfigureAwait(false) != ack.Task)
                        continue;
                    _sendSequence++;
                    if (!ack.Task.Result)
                        return false;
                    return await Task.WhenAny(confirm.Task, Task.Delay(ResponseTimeoutMs, cancellationToken)).ConfigureAwait(false) == confirm.Task
                        && confirm.Task.Result;
                }
                // No acknowledge after a repeat: the tunnel is gone.
                SetState(BusConnectionState.Lost);
                return false;
            }
            finally
            {
                _sendLock.Release();
            }
        }

        public void Dispose()
        {
            DisposeAsync().GetAwaiter().GetResult();
        }

        public async Task DisposeAsync()
        {
            if (_heartbeat != null)
            {
                _heartbeat.Dispose();
                _heartbeat = null;
            }
            if (_udp != null && _parameters is IpTunnelingConnectorParameters && _state == BusConnectionState.Connected)
            {
                try
                {
                    await RequestAsync(Frames.DisconnectResponse,
                        Frames.Frame(Frames.DisconnectRequest, new byte[] { _channelId, 0x00 }, Frames.Hpai(null))).ConfigureAwait(false);
                }
                catch
                {
                }
            }
            CloseSocket();
            if (_state != BusConnectionState.Idle && _state != BusConnectionState.Disconnected)
                SetState(BusConnectionState.Disconnected);
        }

        private void Heartbeat(object state)
        {
            if (_state != BusConnectionState.Connected)
                return;
            try
            {
                byte[] response = RequestAsync(Frames.ConnectionStateResponse,
                    Frames.Frame(Frames.ConnectionStateRequest, new byte[] { _channelId, 0x00 }, Frames.Hpai(null))).GetAwaiter().GetResult();
                if (response == null || response[1] != 0)
                    LoseConnection();
            }
            catch
            {
                LoseConnection();
            }
        }

        private void LoseConnection()
        {
            SetState(BusConnectionState.Lost);
            CloseSocket();
            var tunneling = _parameters as IpTunnelingConnectorParameters;
            if (tunneling != null && tunneling.AutoReconnect)
                Task.Run(async () => { try { await ConnectAsync().ConfigureAwait(false); } catch { } });
        }

        /// <summary>Sends a control request and waits for the response of the given service; the response body or null.</summary>
        private async Task<byte[]> RequestAsync(ushort responseService, byte[] frame)
        {
            var tcs = new TaskCompletionSource<byte[]>();
            lock (_sync)
            {
                _pendingResponse = tcs;
                _pendingService = responseService;
            }
            _udp.Send(frame, frame.Length, _controlEndPoint);
            Task done = await Task.WhenAny(tcs.Task, Task.Delay(ResponseTimeoutMs)).ConfigureAwait(false);
            lock (_sync)
                _pendingResponse = null;
            return done == tcs.Task ? tcs.Task.Result : null;
        }

        private void Send(byte[] frame)
        {
            UdpClient udp = _udp;
            if (udp == null)
                throw new ConnectorException("NotConnected", "The bus is not connected.");
            udp.Send(frame, frame.Length, _dataEndPoint);
        }

        private void StartReceiving()
        {
            UdpClient udp = _udp;
            _receiveThread = new Thread(() => ReceiveLoop(udp)) { IsBackground = true, Name = "CytezaBus receive" };
            _receiveThread.Start();
        }

        private void ReceiveLoop(UdpClient udp)
        {
            while (true)
            {
                byte[] data;
                try
                {
                    IPEndPoint remote = null;
                    data = udp.Receive(ref remote);
                }
                catch
                {
                    return;
                }
                try
                {
                    Handle(data);
                }
                catch
                {
                    // a malformed datagram is dropped
                }
            }
        }

        private void Handle(byte[] data)
        {
            ushort service;
            byte[] body;
            if (!Frames.Parse(data, out service, out body))
                return;
            switch (service)
            {
                case Frames.TunnelingRequest:
                    if (body.Length < 4 || body[1] != _channelId)
                        return;
                    byte sequence = body[2];
                    Send(Frames.Frame(Frames.TunnelingAck, new byte[] { 0x04, _channelId, sequence, 0x00 }));
                    if (sequence != _expectedReceiveSequence)
                        return;   // a repeat of a frame already taken
                    _expectedReceiveSequence++;
                    var cemi = new byte[body.Length - body[0]];
                    Array.Copy(body, body[0], cemi, 0, cemi.Length);
                    HandleCemi(cemi);
                    break;
                case Frames.TunnelingAck:
                    TaskCompletionSource<bool> ack;
                    lock (_sync) ack = _pendingAck;
                    if (ack != null && body.Length >= 4)
                        ack.TrySetResult(body[3] == 0);
                    break;
                case Frames.RoutingIndication:
                    HandleCemi(body);
                    break;
                case Frames.DisconnectRequest:
                    if (body.Length >= 1 && body[0] == _channelId)
                    {
                        Send(Frames.Frame(Frames.DisconnectResponse, new byte[] { _channelId, 0x00 }));
                        LoseConnection();
                    }
                    break;
                case Frames.ConnectResponse:
                    // The channel is taken at once: the interface may send frames right after its response.
                    if (body.Length >= 10 && body[1] == 0)
                    {
                        _channelId = body[0];
                        IPEndPoint dataEndPoint = Frames.ReadHpai(body, 2);
                        bool nat = ((IpTunnelingConnectorParameters)_parameters).UseNat;
                        _dataEndPoint = dataEndPoint.Address.Equals(IPAddress.Any) || nat ? _controlEndPoint : dataEndPoint;
                    }
                    goto default;
                default:
                    TaskCompletionSource<byte[]> pending;
                    lock (_sync)
                        pending = _pendingService == service ? _pendingResponse : null;
                    if (pending != null)
                        pending.TrySetResult(body);
                    break;
            }
        }

        private void HandleCemi(byte[] cemi)
        {
            byte code;
            GroupEventArgs e;
            bool confirmOk;
            bool isGroup = Frames.ParseGroupCemi(cemi, out code, out e, out confirmOk);
            if (code == Frames.LDataCon)
            {
                TaskCompletionSource<bool> confirm;
                lock (_sync) confirm = _pendingConfirm;
                if (confirm != null)
                    confirm.TrySetResult(confirmOk);
                return;
            }
            if (code != Frames.LDataInd)
                return;
            var raw = CytezaMessageReceived;
            if (raw != null)
                raw(this, new CytezaMessageEventArgs(cemi));
            if (!isGroup)
                return;
            if (e.EventType == GroupEventType.ValueResponse)
            {
                lock (_pendingReads)
                    foreach (var read in _pendingReads)
                        if (read.Key.Equals(e.DestinationAddress))
                            read.Value.TrySetResult(e.Value);
            }
            var group = GroupMessageReceived;
            if (group != null)
                group(this, e);
        }

        private void SetState(BusConnectionState state)
        {
            if (_state == state)
                return;
            _state = state;
            var handler = ConnectionStateChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void CloseSocket()
        {
            UdpClient udp = _udp;
            _udp = null;
            if (udp != null)
            {
                try { udp.Close(); } catch { }
            }
        }

        /// <summary>The local address from which <paramref name="remote"/> is reached.</summary>
        internal static IPAddress LocalAddressFor(IPAddress remote)
        {
            using (var probe = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                probe.Connect(remote, 9);
                return ((IPEndPoint)probe.LocalEndPoint).Address;
            }
        }
    }
}
