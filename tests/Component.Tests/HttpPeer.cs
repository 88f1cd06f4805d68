using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Component.Tests
{
    /// <summary>
    /// Test helper in place of a web service: an HTTP listener on this machine that answers each
    /// request through a given function (method, path with query, body) returning the status code
    /// and the JSON body. The requests are kept as "METHOD path?query body".
    /// </summary>
    public sealed class HttpPeer : IDisposable
    {
        private readonly HttpListener _Listener = new HttpListener();
        private readonly Func<string, string, string, KeyValuePair<int, string>> _Answer;
        private readonly List<string> _Requests = new List<string>();

        public HttpPeer(Func<string, string, string, KeyValuePair<int, string>> answer)
        {
            _Answer = answer;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        public List<string> Requests
        {
            get
            {
                lock (_Requests)
                {
                    return new List<string>(_Requests);
                }
            }
        }

        public static KeyValuePair<int, string> Answer(int status, string json)
        {
            return new KeyValuePair<int, string>(status, json);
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
                lock (_Requests)
                {
                    _Requests.Add(context.Request.HttpMethod + " " + path + " " + body);
                }
                KeyValuePair<int, string> answer = _Answer(context.Request.HttpMethod, path, body);
                byte[] bytes = Encoding.UTF8.GetBytes(answer.Value ?? string.Empty);
                context.Response.StatusCode = answer.Key;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _Listener.Close();
        }
    }
}
