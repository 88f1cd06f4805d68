// Stand-in for Fleck12 (a Fleck WebSocket server fork): what the opening handshake of a client said.
using System.Collections.Generic;

namespace Fleck12
{
    public interface IWebSocketConnectionInfo
    {
        /// <summary>Request path of the handshake, e.g. "/ocpp/CP0001".</summary>
        string Path { get; }
        /// <summary>Address of the client.</summary>
        string ClientIpAddress { get; }
        /// <summary>Headers of the handshake request (names case-insensitive).</summary>
        IDictionary<string, string> Headers { get; }
    }
}
