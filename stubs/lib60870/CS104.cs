// Stand-in for lib60870.NET (lib60870.CS104): the IEC 60870-5-104 server. TCP connections carry APCI frames
// (0x68, length, four control octets): I-frames with send/receive sequence numbers and an ASDU, S-frames that
// acknowledge, U-frames STARTDT/STOPDT/TESTFR. The server sends at most k unacknowledged I-frames, acknowledges
// after w received ones or t2 seconds, drops a connection whose frames stay unacknowledged for t1 seconds and tests
// an idle one after t3 seconds. Spontaneous ASDUs wait in a queue per redundancy group (per connection in
// CONNECTION_IS_REDUNDANCY_GROUP mode) until a started connection sends them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using lib60870.CS101;

namespace lib60870.CS104
{
    public class APCIParameters
    {
        /// <summary>Most unacknowledged I-frames sent.</summary>
        public int K { get; set; } = 12;
        /// <summary>Acknowledge at the latest after this many received I-frames.</summary>
        public int W { get; set; } = 8;
        /// <summary>Connection establishment timeout (s).</summary>
        public int T0 { get; set; } = 10;
        /// <summary>Timeout for the acknowledgement of sent frames (s).</summary>
        public int T1 { get; set; } = 15;
        /// <summary>Timeout to acknowledge received I-frames (s).</summary>
        public int T2 { get; set; } = 10;
        /// <summary>Idle time before a test frame (s).</summary>
        public int T3 { get; set; } = 20;

        public APCIParameters Clone() { return (APCIParameters)MemberwiseClone(); }
    }

    public enum ServerMode { SINGLE_REDUNDANCY_GROUP, MULTIPLE_REDUNDANCY_GROUPS, CONNECTION_IS_REDUNDANCY_GROUP }

    /// <summary>What to do with a new ASDU when the queue is full.</summary>
    public enum EnqueueMode { REMOVE_OLDEST, IGNORE, WAIT_FOR_BUFFER }

    public delegate bool ConnectionRequestHandler(object parameter, IPAddress ipAddress);

    /// <summary>Queue of encoded ASDUs waiting to be sent.</summary>
    internal sealed class AsduQueue
    {
        private readonly LinkedList<byte[]> _items = new LinkedList<byte[]>();
        private readonly int _maxSize;
        private readonly EnqueueMode _mode;

        public AsduQueue(int maxSize, EnqueueMode mode) { _maxSize = Math.Max(1, maxSize); _mode = mode; }

        public void Enqueue(byte[] asdu)
        {
            lock (_items)
            {
                if (_items.Count >= _maxSize)
                {
                    if (_mode != EnqueueMode.REMOVE_OLDEST) return;
                    _items.RemoveFirst();
                }
                _items.AddLast(asdu);
            }
        }

        public byte[] Dequeue()
        {
            lock (_items)
            {
                if (_items.Count == 0) return null;
                byte[] first = _items.First.Value;
                _items.RemoveFirst();
                return first;
            }
        }

        public int Count { get { lock (_items) return _items.Count; } }
    }

    /// <summary>Connections that share one queue; only one of them (the started one) sends it.</summary>
    public class RedundancyGroup
    {
        public RedundancyGroup() : this(null) { }
        public RedundancyGroup(string name) { Name = name; }
        public string Name { get; private set; }
        public List<ClientConnection> connections = new List<ClientConnection>();
        internal AsduQueue Queue;
    }

    public class Server : Slave
    {
        private readonly APCIParameters _apci;
        private readonly ApplicationLayerParameters _alp;
        private string _localAddress = "0.0.0.0";
        private int _localPort = 2404;
        private TcpListener _listener;
        private Thread _acceptThread;
        private volatile bool _running;
        private ConnectionRequestHandler _connectionRequestHandler;
        private object _connectionRequestParameter;

        /// <summary>All connections that are open.</summary>
        public List<ClientConnection> allOpenConnections = new List<ClientConnection>();
        /// <summary>The redundancy groups (in SINGLE_REDUNDANCY_GROUP mode the one group of all connections).</summary>
        public List<RedundancyGroup> redGroups = new List<RedundancyGroup>();

        public Server() : this(new APCIParameters(), new ApplicationLayerParameters()) { }

        public Server(APCIParameters apciParameters, ApplicationLayerParameters alParameters)
        {
            _apci = apciParameters ?? new APCIParameters();
            _alp = alParameters ?? new ApplicationLayerParameters();
            MaxOpenConnections = 10;
            MaxQueueSize = 1000;
            ServerMode = ServerMode.SINGLE_REDUNDANCY_GROUP;
            EnqueueMode = EnqueueMode.REMOVE_OLDEST;
        }

        public ServerMode ServerMode { get; set; }
        public int MaxOpenConnections { get; set; }
        public int MaxQueueSize { get; set; }
        public EnqueueMode EnqueueMode { get; set; }
        public int OpenConnections { get { lock (allOpenConnections) return allOpenConnections.Count; } }
        /// <summary>The port actually listened on (after Start).</summary>
        public int LocalPort { get { return _localPort; } }

        public ApplicationLayerParameters GetApplicationLayerParameters() { return _alp; }
        internal APCIParameters Apci { get { return _apci; } }

        public void SetLocalAddress(string localAddress) { _localAddress = string.IsNullOrEmpty(localAddress) ? "0.0.0.0" : localAddress; }
        public void SetLocalPort(int port) { _localPort = port; }

        public void SetConnectionRequestHandler(ConnectionRequestHandler handler, object parameter)
        {
            _connectionRequestHandler = handler;
            _connectionRequestParameter = parameter;
        }

        public void Start()
        {
            if (ServerMode != ServerMode.CONNECTION_IS_REDUNDANCY_GROUP)
            {
                lock (redGroups)
                {
                    if (redGroups.Count == 0) redGroups.Add(new RedundancyGroup("default"));
                    foreach (RedundancyGroup g in redGroups)
                        if (g.Queue == null) g.Queue = new AsduQueue(MaxQueueSize, EnqueueMode);
                }
            }
            _listener = new TcpListener(IPAddress.Parse(_localAddress), _localPort);
            _listener.Start();
            _localPort = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _running = true;
            _acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "CS104 server " + _localPort };
            _acceptThread.Start();
            DebugLog("server listening on " + _localAddress + ":" + _localPort);
        }

        public void Stop()
        {
            _running = false;
            if (_listener != null)
            {
                try { _listener.Stop(); } catch { }
                _listener = null;
            }
            ClientConnection[] open;
            lock (allOpenConnections) open = allOpenConnections.ToArray();
            foreach (ClientConnection c in open)
                c.Close();
        }

        /// <summary>Queues an ASDU for the masters (each connection's queue, or the redundancy group's).</summary>
        public void EnqueueASDU(ASDU asdu)
        {
            byte[] encoded = asdu.AsByteArray();
            if (ServerMode == ServerMode.CONNECTION_IS_REDUNDANCY_GROUP)
            {
                lock (allOpenConnections)
                    foreach (ClientConnection c in allOpenConnections)
                        c.Queue.Enqueue(encoded);
            }
            else
            {
                lock (redGroups)
                    foreach (RedundancyGroup g in redGroups)
                        g.Queue.Enqueue(encoded);
            }
        }

        private void AcceptLoop()
        {
            TcpListener listener = _listener;
            while (_running)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch { return; }
                var remote = (IPEndPoint)client.Client.RemoteEndPoint;
                bool accept = OpenConnections < MaxOpenConnections;
                if (accept && _connectionRequestHandler != null)
                {
                    try { accept = _connectionRequestHandler(_connectionRequestParameter, remote.Address); }
                    catch { accept = false; }
                }
                if (!accept)
                {
                    DebugLog("connection from " + remote + " refused");
                    client.Close();
                    continue;
                }
                AsduQueue queue;
                RedundancyGroup group = null;
                if (ServerMode == ServerMode.CONNECTION_IS_REDUNDANCY_GROUP)
                    queue = new AsduQueue(MaxQueueSize, EnqueueMode);
                else
                {
                    lock (redGroups) group = redGroups[0];
                    queue = group.Queue;
                }
                var connection = new ClientConnection(this, client, queue, group);
                lock (allOpenConnections) allOpenConnections.Add(connection);
                if (group != null) lock (group.connections) group.connections.Add(connection);
                DebugLog("connection from " + remote + " accepted");
                connection.Start();
            }
        }

        internal void Remove(ClientConnection connection, RedundancyGroup group)
        {
            lock (allOpenConnections) allOpenConnections.Remove(connection);
            if (group != null) lock (group.connections) group.connections.Remove(connection);
        }

        internal void Dispatch(ClientConnection connection, ASDU asdu)
        {
            HandleAsdu(connection, asdu);
        }

        internal void Log(string message) { DebugLog(message); }
    }

    /// <summary>One master connected to the server.</summary>
    public class ClientConnection : IMasterConnection
    {
        private const byte StartDtAct = 0x07, StartDtCon = 0x0B, StopDtAct = 0x13, StopDtCon = 0x23, TestFrAct = 0x43, TestFrCon = 0x83;

        private readonly Server _server;
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly RedundancyGroup _group;
        private readonly object _sendLock = new object();
        private readonly Queue<byte[]> _highPriority = new Queue<byte[]>();
        private readonly LinkedList<KeyValuePair<int, DateTime>> _unconfirmed = new LinkedList<KeyValuePair<int, DateTime>>();
        private int _sendSeq, _recvSeq, _unackedReceived;
        private DateTime _firstUnackedReceived, _lastActivity = DateTime.UtcNow, _testSent = DateTime.MinValue;
        private volatile bool _active, _closed;

        internal ClientConnection(Server server, TcpClient client, AsduQueue queue, RedundancyGroup group)
        {
            _server = server;
            _client = client;
            _stream = client.GetStream();
            Queue = queue;
            _group = group;
            RemoteEndpoint = (IPEndPoint)client.Client.RemoteEndPoint;
            LastSucessfullCommunicationTimeStamp = DateTime.Now;
        }

        internal AsduQueue Queue { get; private set; }
        public IPEndPoint RemoteEndpoint { get; private set; }
        /// <summary>When a valid frame was last received.</summary>
        public DateTime LastSucessfullCommunicationTimeStamp { get; private set; }
        /// <summary>True after STARTDT: the connection sends data.</summary>
        public bool IsActive { get { return _active; } }

        public ApplicationLayerParameters GetApplicationLayerParameters() { return _server.GetApplicationLayerParameters(); }

        internal void Start()
        {
            new Thread(ReceiveLoop) { IsBackground = true, Name = "CS104 connection " + RemoteEndpoint }.Start();
            new Thread(TimerLoop) { IsBackground = true, Name = "CS104 timers " + RemoteEndpoint }.Start();
        }

        public void SendASDU(ASDU asdu)
        {
            if (_closed) throw new ConnectionException("The connection is closed.");
            lock (_highPriority) _highPriority.Enqueue(asdu.AsByteArray());
            SendPending();
        }

        public void SendACT_CON(ASDU asdu, bool negative) { SendASDU(Slave.Confirmation(asdu, negative)); }

        public void SendACT_TERM(ASDU asdu) { SendASDU(asdu.Mirror(CauseOfTransmission.ACTIVATION_TERMINATION, asdu.IsNegative)); }

        public void Close()
        {
            if (_closed) return;
            _closed = true;
            _active = false;
            try { _client.Close(); } catch { }
            _server.Remove(this, _group);
            _server.Log("connection " + RemoteEndpoint + " closed");
        }

        /// <summary>Sends waiting ASDUs while the connection is started and the k window allows.</summary>
        private void SendPending()
        {
            lock (_sendLock)
            {
                while (_active && !_closed && _unconfirmed.Count < _server.Apci.K)
                {
                    byte[] asdu;
                    lock (_highPriority) asdu = _highPriority.Count > 0 ? _highPriority.Dequeue() : null;
                    if (asdu == null && (_group == null || IsGroupSender()))
                        asdu = Queue.Dequeue();
                    if (asdu == null) return;
                    SendIFrame(asdu);
                }
            }
        }

        /// <summary>In a redundancy group only one started connection sends the group's queue.</summary>
        private bool IsGroupSender()
        {
            lock (_group.connections)
                return _group.connections.FirstOrDefault(c => c._active) == this;
        }

        private void SendIFrame(byte[] asdu)
        {
            var frame = new byte[6 + asdu.Length];
            frame[0] = 0x68;
            frame[1] = (byte)(4 + asdu.Length);
            frame[2] = (byte)(_sendSeq << 1);
            frame[3] = (byte)(_sendSeq >> 7);
            frame[4] = (byte)(_recvSeq << 1);
            frame[5] = (byte)(_recvSeq >> 7);
            Array.Copy(asdu, 0, frame, 6, asdu.Length);
            _unconfirmed.AddLast(new KeyValuePair<int, DateTime>(_sendSeq, DateTime.UtcNow));
            _sendSeq = (_sendSeq + 1) % 32768;
            _unackedReceived = 0;
            Write(frame);
        }

        private void SendSFrame()
        {
            lock (_sendLock)
            {
                _unackedReceived = 0;
                Write(new byte[] { 0x68, 0x04, 0x01, 0x00, (byte)(_recvSeq << 1), (byte)(_recvSeq >> 7) });
            }
        }

        private void SendUFrame(byte function)
        {
            lock (_sendLock) Write(new byte[] { 0x68, 0x04, function, 0x00, 0x00, 0x00 });
        }

        private void Write(byte[] frame)
        {
            try
            {
                _stream.Write(frame, 0, frame.Length);
                _lastActivity = DateTime.UtcNow;
            }
            catch (Exception e)
            {
                _server.Log("send failed: " + e.Message);
                Close();
            }
        }

        private void ReceiveLoop()
        {
            try
            {
                var header = new byte[2];
                while (!_closed)
                {
                    ReadExactly(header, 2);
                    if (header[0] != 0x68 || header[1] < 4)
                        throw new IOException("Not an APCI frame.");
                    var body = new byte[header[1]];
                    ReadExactly(body, body.Length);
                    _lastActivity = DateTime.UtcNow;
                    LastSucessfullCommunicationTimeStamp = DateTime.Now;
                    HandleFrame(body);
                }
            }
            catch (Exception e)
            {
                if (!_closed) _server.Log("connection " + RemoteEndpoint + ": " + e.Message);
            }
            Close();
        }

        private void ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0) throw new EndOfStreamException("The master closed the connection.");
                read += n;
            }
        }

        private void HandleFrame(byte[] body)
        {
            if ((body[0] & 0x01) == 0)
            {
                // I-frame
                int sendSeq = (body[0] >> 1) | (body[1] << 7);
                int recvSeq = (body[2] >> 1) | (body[3] << 7);
                if (!_active)
                    throw new IOException("I-frame before STARTDT.");
                if (sendSeq != _recvSeq)
                    throw new IOException("Sequence error: got " + sendSeq + ", expected " + _recvSeq + ".");
                Acknowledge(recvSeq);
                _recvSeq = (_recvSeq + 1) % 32768;
                if (_unackedReceived++ == 0) _firstUnackedReceived = DateTime.UtcNow;
                if (_unackedReceived >= _server.Apci.W) SendSFrame();
                ASDU asdu = ASDU.Decode(_server.GetApplicationLayerParameters(), body, 4, body.Length - 4);
                _server.Dispatch(this, asdu);
            }
            else if ((body[0] & 0x03) == 0x01)
            {
                // S-frame
                Acknowledge((body[2] >> 1) | (body[3] << 7));
            }
            else
            {
                switch (body[0])
                {
                    case StartDtAct:
                        SendUFrame(StartDtCon);
                        _active = true;
                        break;
                    case StopDtAct:
                        if (_unackedReceived > 0) SendSFrame();
                        _active = false;
                        SendUFrame(StopDtCon);
                        break;
                    case TestFrAct:
                        SendUFrame(TestFrCon);
                        break;
                    case TestFrCon:
                        _testSent = DateTime.MinValue;
                        break;
                }
            }
            SendPending();
        }

        /// <summary>Removes the sent frames up to (not including) <paramref name="recvSeq"/>.</summary>
        private void Acknowledge(int recvSeq)
        {
            lock (_sendLock)
            {
                if (_unconfirmed.Count == 0) return;
                bool known = _unconfirmed.Any(u => u.Key == (recvSeq + 32767) % 32768) || recvSeq == _unconfirmed.First.Value.Key;
                if (!known && recvSeq != _sendSeq)
                    throw new IOException("Acknowledge of a frame that was not sent (" + recvSeq + ").");
                while (_unconfirmed.Count > 0 && _unconfirmed.First.Value.Key != recvSeq)
                    _unconfirmed.RemoveFirst();
            }
        }

        private void TimerLoop()
        {
            while (!_closed)
            {
                Thread.Sleep(100);
                DateTime now = DateTime.UtcNow;
                APCIParameters p = _server.Apci;
                lock (_sendLock)
                {
                    if (_unconfirmed.Count > 0 && (now - _unconfirmed.First.Value.Value).TotalSeconds > p.T1)
                    {
                        _server.Log("t1 expired: no acknowledge from " + RemoteEndpoint);
                        Close();
                        return;
                    }
                }
                if (_testSent != DateTime.MinValue && (now - _testSent).TotalSeconds > p.T1)
                {
                    _server.Log("t1 expired: no TESTFR con from " + RemoteEndpoint);
                    Close();
                    return;
                }
                if (_unackedReceived > 0 && (now - _firstUnackedReceived).TotalSeconds >= p.T2)
                    SendSFrame();
                if (_testSent == DateTime.MinValue && (now - _lastActivity).TotalSeconds >= p.T3)
                {
                    _testSent = now;
                    SendUFrame(TestFrAct);
                }
                SendPending();
            }
        }
    }
}
