// Stand-in for Fleck12 (a Fleck WebSocket server fork): the handshake data of one client.
using System.Collections.Generic;

namespace Fleck12
{
    internal class WebSocketConnectionInfo : IWebSocketConnectionInfo
    {
        public WebSocketConnectionInfo(string path, string clientIpAddress, IDictionary<string, string> headers)
        {
            Path = path;
            ClientIpAddress = clientIpAddress;
            Headers = headers;
        }

        public string Path { get; private set; }
        public string ClientIpAddress { get; private set; }
        public IDictionary<string, string> Headers { get; private set; }
    }
}
