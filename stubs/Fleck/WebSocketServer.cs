// Stand-in for Fleck (the fork used by 026): the WebSocket server, with the certificate named by its file path.
// The work (listening, handshake, frames, files of the web root, TLS) is done by the Fleck12 stand-in's server.
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Fleck
{
    public class WebSocketServer : IDisposable
    {
        private readonly Fleck12.WebSocketServer _server;

        public WebSocketServer(IPAddress address, int port, string location, string webRootPath, bool useIPv6)
        {
            _server = new Fleck12.WebSocketServer(address, port, location, webRootPath, useIPv6);
        }

        /// <summary>Path of the certificate file (.pfx or .cer) for TLS; empty: plain connections.</summary>
        public string Certificate { get; set; }

        /// <summary>Starts listening; <paramref name="config"/> is called for every client after its handshake.</summary>
        public void Start(Action<IWebSocketConnection> config)
        {
            if (!string.IsNullOrEmpty(Certificate))
                _server.Certificate = new X509Certificate2(Certificate);
            _server.Start(connection => config(new WebSocketConnection(connection)));
        }

        public void Stop()
        {
            _server.Stop();
        }

        public void Dispose()
        {
            _server.Dispose();
        }
    }
}
