using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// Test helper in place of a device or server that speaks HTTP: listens on the given prefix
    /// (e.g. http://127.0.0.1:2001/), or on a free port of this machine (Port) answering JSON, and
    /// answers each request through a given function of the method, the path with its query and
    /// the body; the answer's status code and body. The requests received are kept as
    /// "METHOD path body".
    /// </summary>
    public sealed class HttpPeer : IDisposable
    {
        private readonly HttpListener _Listener = new HttpListener();
        private readonly Func<string, string, string, Tuple<int, string>> _Answer;
        private readonly List<string> _Received = new List<string>();
        private readonly string _ContentType;

        public HttpPeer(string prefix, Func<string, string, string, Tuple<int, string>> answer)
        {
            _Answer = answer;
            Port = new Uri(prefix).Port;
            _Listener.Prefixes.Add(prefix);
            _Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// A web service on a free port of this machine; its answers are JSON.
        /// </summary>
        public HttpPeer(Func<string, string, string, KeyValuePair<int, string>> answer)
            : this("http://127.0.0.1:" + FreePort() + "/", (method, path, body) =>
            {
                KeyValuePair<int, string> json = answer(method, path, body);
                return Tuple.Create(json.Key, json.Value);
            })
        {
            _ContentType = "application/json";
        }

        public int Port { get; private set; }

        public static KeyValuePair<int, string> Answer(int status, string json)
        {
            return new KeyValuePair<int, string>(status, json);
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public List<string> Received
        {
            get
            {
                lock (_Received)
                {
                    return new List<string>(_Received);
                }
            }
        }

        private void Serve()
        {
            while (_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string path = context.Request.Url.PathAndQuery;
                lock (_Received)
                {
                    _Received.Add(context.Request.HttpMethod + " " + path + " " + body);
                }
                Tuple<int, string> answer = _Answer(context.Request.HttpMethod, path, body);
                context.Response.StatusCode = answer.Item1;
                if (_ContentType != null)
                {
                    context.Response.ContentType = _ContentType;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer.Item2 ?? "");
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
            }
        }

        public void Dispose()
        {
            _Listener.Close();
        }
    }
}
