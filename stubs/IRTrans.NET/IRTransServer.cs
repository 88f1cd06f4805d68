// Plain stand-in for IRTrans.NET: IRTransServer, the client of an IRTrans server (the IRTrans LAN device or the
// irserver program, TCP port 21000). The connection is real: the constructor connects (and throws when the server
// cannot be reached), the device status is answered while the connection is up, and ConnectionLost is raised when
// the peer closes it. The IRTrans protocol is not in the stand-in: IRSend answers an error status and no IR codes
// are received.
using System;
using System.Net.Sockets;
using System.Threading;

namespace IRTrans.NET
{
    /// <summary>An IR code received by the server: remote and command names (empty when unknown), raw data, bus address.</summary>
    public class NETWORKRECV
    {
        public string remote = "";
        public string command = "";
        public string data = "";
        public uint adress;
    }

    /// <summary>Answer to a send: 0 = OK.</summary>
    public class NETWORKSTATUS
    {
        public int netstatus;
        public int statuslevel;
        public string message = "";
    }

    /// <summary>Status of the IRTrans devices behind the server.</summary>
    public class NETWORKMODE
    {
        public string host = "";
        public int count;
        public bool connected;
    }

    public delegate void IRReceiveEventHandler(object sender, EventArgs e, NETWORKRECV recv);

    public class IRTransServer : IDisposable
    {
        private const int DefaultPort = 21000;

        private readonly string _host;
        private TcpClient _tcp;
        private Thread _receiver;
        private volatile bool _receiving;

        /// <summary>IR codes received (never raised: the stand-in does not decode the protocol).</summary>
        public event IRReceiveEventHandler IRReceive;

        /// <summary>Raised when the server closes the connection while the receiver runs.</summary>
        public event EventHandler ConnectionLost;

        public IRTransServer(string host)
        {
            const int port = DefaultPort;
            _host = host;
            var tcp = new TcpClient();
            IAsyncResult connecting = tcp.BeginConnect(host, port, null, null);
            if (!connecting.AsyncWaitHandle.WaitOne(3000))
            {
                tcp.Close();
                throw new TimeoutException("The IRTrans server " + host + ":" + port + " does not answer.");
            }
            tcp.EndConnect(connecting);
            _tcp = tcp;
        }

        private bool Connected
        {
            get
            {
                TcpClient tcp = _tcp;
                if (tcp == null || !tcp.Connected) return false;
                try { return !(tcp.Client.Poll(0, SelectMode.SelectRead) && tcp.Client.Available == 0); }
                catch (Exception) { return false; }
            }
        }

        /// <summary>The device status while the connection is up; throws when it is down.</summary>
        public NETWORKMODE getDeviceStatus()
        {
            if (!Connected) throw new InvalidOperationException("Not connected to the IRTrans server " + _host + ".");
            return new NETWORKMODE { host = _host, count = 1, connected = true };
        }

        /// <summary>Sends an IR command. Answers an error: the stand-in does not speak the IRTrans protocol.</summary>
        public NETWORKSTATUS IRSend(string remote, string command, uint address)
        {
            if (!Connected) throw new InvalidOperationException("Not connected to the IRTrans server " + _host + ".");
            return new NETWORKSTATUS { netstatus = 1, statuslevel = 2, message = "IR sending is not available in the IRTrans stand-in (" + remote + "," + command + ")." };
        }

        /// <summary>Starts watching the connection (spelled as in IRTrans.NET).</summary>
        public void StartAsnycReceiver()
        {
            if (_receiving) return;
            _receiving = true;
            _receiver = new Thread(Watch) { IsBackground = true, Name = "IRTrans receiver" };
            _receiver.Start();
        }

        public void StopAsyncReceiver()
        {
            _receiving = false;
        }

        private void Watch()
        {
            var buffer = new byte[1024];
            while (_receiving)
            {
                TcpClient tcp = _tcp;
                if (tcp == null) return;
                try
                {
                    if (!tcp.Client.Poll(200000, SelectMode.SelectRead)) continue;
                    int n = tcp.Client.Receive(buffer);
                    if (n > 0) continue;   // server data: not decoded
                }
                catch (Exception) { }
                if (!_receiving) return;
                _receiving = false;
                EventHandler lost = ConnectionLost;
                if (lost != null) lost(this, EventArgs.Empty);
                return;
            }
        }

        public void Dispose()
        {
            _receiving = false;
            if (_tcp != null)
            {
                try { _tcp.Close(); } catch { }
                _tcp = null;
            }
        }
    }
}
