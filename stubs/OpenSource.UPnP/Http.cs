// Stand-in for OpenSource.UPnP: the HTTP requests of a control point (GET of descriptions, SOAP POST, GENA
// SUBSCRIBE/UNSUBSCRIBE) and the small HTTP server that takes event NOTIFY requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace OpenSource.UPnP
{
    internal sealed class HttpResult
    {
        public int Status;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Body = "";
    }

    internal static class Http
    {
        public const int TimeoutMs = 10000;

        public static string Get(string url)
        {
            HttpResult r = Send("GET", new Uri(url), new Dictionary<string, string>(), null);
            if (r.Status != 200)
                throw new WebException("HTTP " + r.Status + " from " + url);
            return r.Body;
        }

        /// <summary>One HTTP/1.1 request over a new connection (Connection: close); any method.</summary>
        public static HttpResult Send(string method, Uri url, Dictionary<string, string> headers, string body)
        {
            byte[] content = body == null ? new byte[0] : Encoding.UTF8.GetBytes(body);
            using (var client = new TcpClient())
            {
                IAsyncResult connect = client.BeginConnect(url.Host, url.Port, null, null);
                if (!connect.AsyncWaitHandle.WaitOne(TimeoutMs))
                    throw new WebException("No connection to " + url.Host + ":" + url.Port);
                client.EndConnect(connect);
                client.ReceiveTimeout = client.SendTimeout = TimeoutMs;
                NetworkStream stream = client.GetStream();
                var request = new StringBuilder();
                request.Append(method).Append(' ').Append(url.PathAndQuery).Append(" HTTP/1.1\r\n");
                request.Append("HOST: ").Append(url.Host).Append(':').Append(url.Port).Append("\r\n");
                foreach (var h in headers) request.Append(h.Key).Append(": ").Append(h.Value).Append("\r\n");
                if (body != null) request.Append("Content-Length: ").Append(content.Length).Append("\r\n");
                request.Append("Connection: close\r\n\r\n");
                byte[] head = Encoding.ASCII.GetBytes(request.ToString());
                stream.Write(head, 0, head.Length);
                stream.Write(content, 0, content.Length);
                return ReadResponse(stream);
            }
        }

        private static HttpResult ReadResponse(Stream stream)
        {
            var result = new HttpResult();
            string statusLine = ReadLine(stream);
            string[] parts = statusLine.Split(' ');
            if (parts.Length < 2 || !int.TryParse(parts[1], out result.Status))
                throw new WebException("Bad HTTP response: " + statusLine);
            ReadHeaders(stream, result.Headers);
            byte[] body;
            string length, encoding;
            if (result.Headers.TryGetValue("Transfer-Encoding", out encoding) && encoding.Equals("chunked", StringComparison.OrdinalIgnoreCase))
            {
                var ms = new MemoryStream();
                while (true)
                {
                    int size = Convert.ToInt32(ReadLine(stream).Split(';')[0].Trim(), 16);
                    if (size == 0) { ReadLine(stream); break; }
                    byte[] chunk = ReadBytes(stream, size);
                    ms.Write(chunk, 0, chunk.Length);
                    ReadLine(stream);
                }
                body = ms.ToArray();
            }
            else if (result.Headers.TryGetValue("Content-Length", out length))
                body = ReadBytes(stream, int.Parse(length.Trim()));
            else
            {
                var ms = new MemoryStream();
                try { stream.CopyTo(ms); } catch (IOException) { }
                body = ms.ToArray();
            }
            result.Body = Encoding.UTF8.GetString(body);
            return result;
        }

        public static void ReadHeaders(Stream stream, Dictionary<string, string> headers)
        {
            string line;
            while ((line = ReadLine(stream)).Length > 0)
            {
                int colon = line.IndexOf(':');
                if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
        }

        public static string ReadLine(Stream stream)
        {
            var sb = new StringBuilder();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0) { if (sb.Length == 0) throw new EndOfStreamException(); break; }
                if (b == '\n') break;
                if (b != '\r') sb.Append((char)b);
            }
            return sb.ToString();
        }

        public static byte[] ReadBytes(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        /// <summary>The local address used to reach <paramref name="remote"/>.</summary>
        public static IPAddress LocalAddressFor(IPAddress remote)
        {
            using (var probe = new Socket(remote.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
            {
                probe.Connect(remote, 1900);
                return ((IPEndPoint)probe.LocalEndPoint).Address;
            }
        }
    }

    /// <summary>Takes GENA NOTIFY requests (one HTTP server for the whole process).</summary>
    internal static class EventServer
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<string, UPnPService> BySid = new Dictionary<string, UPnPService>();
        private static TcpListener _listener;

        public static int Port
        {
            get
            {
                lock (Sync)
                {
                    if (_listener == null)
                    {
                        _listener = new TcpListener(IPAddress.Any, 0);
                        _listener.Start();
                        new Thread(AcceptLoop) { IsBackground = true, Name = "UPnP event server" }.Start();
                    }
                    return ((IPEndPoint)_listener.LocalEndpoint).Port;
                }
            }
        }

        public static void Register(string sid, UPnPService service) { lock (BySid) BySid[sid] = service; }
        public static void Unregister(string sid) { lock (BySid) BySid.Remove(sid); }

        private static void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    client.ReceiveTimeout = Http.TimeoutMs;
                    string requestLine = Http.ReadLine(stream);
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    Http.ReadHeaders(stream, headers);
                    string length;
                    string body = headers.TryGetValue("Content-Length", out length) ? Encoding.UTF8.GetString(Http.ReadBytes(stream, int.Parse(length))) : "";
                    string sid, seq;
                    headers.TryGetValue("SID", out sid);
                    headers.TryGetValue("SEQ", out seq);
                    UPnPService service = null;
                    if (sid != null) lock (BySid) BySid.TryGetValue(sid, out service);
                    int status = requestLine.StartsWith("NOTIFY ") ? (service == null ? 412 : 200) : 405;
                    byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    stream.Write(response, 0, response.Length);
                    if (service != null)
                        service.OnNotify(body, seq == null ? 0 : long.Parse(seq));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
