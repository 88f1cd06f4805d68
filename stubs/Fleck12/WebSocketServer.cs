// Stand-in for Fleck12 (a Fleck WebSocket server fork): the server. Listens on one address and port, answers
// WebSocket upgrade requests (RFC 6455) and hands each client to the configuration action given to Start; a plain
// HTTP GET is answered with the file of that path under the web root folder. With a certificate every connection
// is TLS (wss/https).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace Fleck12
{
    public class WebSocketServer : IDisposable
    {
        private const string WebSocketGuid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";

        private readonly IPAddress _address;
        private readonly string _webRootPath;
        private readonly bool _useIPv6;
        private readonly List<WebSocketConnection> _connections = new List<WebSocketConnection>();
        private Socket _listener;
        private Thread _acceptThread;
        private Action<IWebSocketConnection> _config;
        private volatile bool _running;

        /// <param name="address">address to listen on</param>
        /// <param name="port">port to listen on (0: any free port, see Port)</param>
        /// <param name="location">server URL, "ws://..." or "wss://..."</param>
        /// <param name="webRootPath">folder of the files served to plain HTTP requests; empty: none</param>
        /// <param name="useIPv6">listen on IPv6 (also taking IPv4 clients where the address is IPv6 any)</param>
        public WebSocketServer(IPAddress address, int port, string location, string webRootPath, bool useIPv6)
        {
            _address = address;
            Port = port;
            Location = location;
            _webRootPath = webRootPath;
            _useIPv6 = useIPv6;
            EnabledSslProtocols = SslProtocols.None;
        }

        public int Port { get; private set; }
        public string Location { get; private set; }
        /// <summary>Certificate for TLS; null: plain connections.</summary>
        public X509Certificate2 Certificate { get; set; }
        /// <summary>TLS versions offered; None lets the system choose.</summary>
        public SslProtocols EnabledSslProtocols { get; set; }
        /// <summary>Sub-protocols the server agrees to; a client asking for others is refused.</summary>
        public IEnumerable<string> SupportedSubProtocols { get; set; }

        public event DebugEventHandler OnDebug;

        /// <summary>Starts listening; <paramref name="config"/> is called for every client after its handshake.</summary>
        public void Start(Action<IWebSocketConnection> config)
        {
            _config = config;
            IPAddress address = _address;
            if (_useIPv6 && address.AddressFamily != AddressFamily.InterNetworkV6 && address.Equals(IPAddress.Any))
                address = IPAddress.IPv6Any;
            _listener = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            if (address.Equals(IPAddress.IPv6Any))
                _listener.DualMode = true;
            _listener.Bind(new IPEndPoint(address, Port));
            _listener.Listen(100);
            Port = ((IPEndPoint)_listener.LocalEndPoint).Port;
            _running = true;
            _acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "WebSocketServer " + Port };
            _acceptThread.Start();
            Debug("Server started at " + Location + " (port " + Port + ")");
        }

        public void Stop()
        {
            _running = false;
            if (_listener != null)
            {
                try { _listener.Close(); } catch { }
                _listener = null;
            }
            WebSocketConnection[] open;
            lock (_connections)
            {
                open = _connections.ToArray();
                _connections.Clear();
            }
            foreach (WebSocketConnection c in open)
                c.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        internal void Debug(string message)
        {
            DebugEventHandler handler = OnDebug;
            if (handler != null)
            {
                try { handler(new DebugEventArgs { Message = message }); } catch { }
            }
        }

        internal void Remove(WebSocketConnection connection)
        {
            lock (_connections)
                _connections.Remove(connection);
        }

        private void AcceptLoop()
        {
            Socket listener = _listener;
            while (_running)
            {
                Socket client;
                try
                {
                    client = listener.Accept();
                }
                catch (Exception e)
                {
                    if (_running)
                        Debug("Accept failed: " + e.Message);
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(Socket client)
        {
            Stream stream = null;
            try
            {
                client.NoDelay = true;
                stream = new NetworkStream(client, true);
                if (Certificate != null)
                {
                    var ssl = new SslStream(stream, false);
                    ssl.AuthenticateAsServer(Certificate, false, EnabledSslProtocols, false);
                    stream = ssl;
                }

                string requestLine;
                Dictionary<string, string> headers;
                if (!ReadRequest(stream, out requestLine, out headers))
                {
                    stream.Close();
                    return;
                }
                string[] parts = requestLine.Split(' ');
                string method = parts[0];
                string path = parts.Length > 1 ? parts[1] : "/";
                string clientIp = ((IPEndPoint)client.RemoteEndPoint).Address.ToString();

                string upgrade;
                if (headers.TryGetValue("Upgrade", out upgrade) && upgrade.Equals("websocket", StringComparison.OrdinalIgnoreCase))
                {
                    Upgrade(stream, path, clientIp, headers);
                }
                else
                {
                    ServeFile(stream, method, path);
                    stream.Close();
                }
            }
            catch (Exception e)
            {
                Debug("Connection failed: " + e.Message);
                try
                {
                    if (stream != null) stream.Close(); else client.Close();
                }
                catch { }
            }
        }

        private void Upgrade(Stream stream, string path, string clientIp, Dictionary<string, string> headers)
        {
            string key;
            if (!headers.TryGetValue("Sec-WebSocket-Key", out key))
            {
                WriteResponse(stream, "400 Bad Request", "text/plain", Encoding.ASCII.GetBytes("Missing Sec-WebSocket-Key"));
                stream.Close();
                return;
            }

            string protocol = null;
            string offered;
            if (headers.TryGetValue("Sec-WebSocket-Protocol", out offered) && SupportedSubProtocols != null)
            {
                foreach (string p in offered.Split(','))
                {
                    foreach (string supported in SupportedSubProtocols)
                    {
                        if (protocol == null && supported == p.Trim())
                            protocol = supported;
                    }
                }
                if (protocol == null)
                {
                    Debug("Sub-protocol negotiation failed: client offered '" + offered + "'");
                    WriteResponse(stream, "400 Bad Request", "text/plain", Encoding.ASCII.GetBytes("Unsupported sub-protocol"));
                    stream.Close();
                    return;
                }
            }

            string accept;
            using (SHA1 sha1 = SHA1.Create())
                accept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key.Trim() + WebSocketGuid)));
            var response = new StringBuilder();
            response.Append("HTTP/1.1 101 Switching Protocols\r\n");
            response.Append("Upgrade: websocket\r\n");
            response.Append("Connection: Upgrade\r\n");
            response.Append("Sec-WebSocket-Accept: ").Append(accept).Append("\r\n");
            if (protocol != null)
                response.Append("Sec-WebSocket-Protocol: ").Append(protocol).Append("\r\n");
            response.Append("\r\n");
            byte[] bytes = Encoding.ASCII.GetBytes(response.ToString());
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();

            var connection = new WebSocketConnection(this, stream, new WebSocketConnectionInfo(path, clientIp, headers));
            lock (_connections)
                _connections.Add(connection);
            Debug("Client " + clientIp + " connected, path " + path);
            if (_config != null)
                _config(connection);
            connection.Run();
        }

        /// <summary>Answers a plain HTTP request with the file of that path under the web root folder.</summary>
        private void ServeFile(Stream stream, string method, string path)
        {
            if (method != "GET" && method != "HEAD")
            {
                WriteResponse(stream, "405 Method Not Allowed", "text/plain", new byte[0]);
                return;
            }
            string file = null;
            if (!string.IsNullOrEmpty(_webRootPath))
            {
                string relative = Uri.UnescapeDataString(path.Split('?')[0]).TrimStart('/');
                if (relative.Length == 0 || relative.EndsWith("/"))
                    relative += "index.html";
                string root = Path.GetFullPath(_webRootPath);
                string full = Path.GetFullPath(Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar)));
                if (full.StartsWith(root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) && File.Exists(full))
                    file = full;
            }
            if (file == null)
            {
                WriteResponse(stream, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("Not Found"));
                return;
            }
            byte[] body = File.ReadAllBytes(file);
            WriteResponse(stream, "200 OK", ContentType(file), method == "HEAD" ? null : body, body.Length);
        }

        private static void WriteResponse(Stream stream, string status, string contentType, byte[] body, long length = -1)
        {
            if (length < 0) length = body == null ? 0 : body.Length;
            string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + length
                + "\r\nConnection: close\r\n\r\n";
            byte[] bytes = Encoding.ASCII.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            if (body != null)
                stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        private static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".html": case ".htm": return "text/html; charset=utf-8";
                case ".js": return "application/javascript";
                case ".css": return "text/css";
                case ".json": return "application/json";
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".gif": return "image/gif";
                case ".svg": return "image/svg+xml";
                case ".ico": return "image/x-icon";
                case ".txt": return "text/plain; charset=utf-8";
                default: return "application/octet-stream";
            }
        }

        /// <summary>Reads the request line and headers (up to the empty line), byte by byte so no frame data is taken.</summary>
        private static bool ReadRequest(Stream stream, out string requestLine, out Dictionary<string, string> headers)
        {
            requestLine = null;
            headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var line = new StringBuilder();
            int total = 0;
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0 || ++total > 65536)
                    return false;
                if (b == '\n')
                {
                    string text = line.ToString().TrimEnd('\r');
                    line.Clear();
                    if (text.Length == 0)
                        return requestLine != null;
                    if (requestLine == null)
                        requestLine = text;
                    else
                    {
                        int colon = text.IndexOf(':');
                        if (colon > 0)
                            headers[text.Substring(0, colon).Trim()] = text.Substring(colon + 1).Trim();
                    }
                }
                else
                    line.Append((char)b);
            }
        }
    }
}
