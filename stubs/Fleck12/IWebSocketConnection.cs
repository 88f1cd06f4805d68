// Stand-in for Fleck12 (a Fleck WebSocket server fork): one accepted WebSocket client, as the web server host (033)
// and the OCPP local controller (039) use it.
using System;
using System.Threading.Tasks;

namespace Fleck12
{
    public interface IWebSocketConnection
    {
        /// <summary>Called once the opening handshake is done.</summary>
        Action OnOpen { get; set; }
        /// <summary>Called once when the connection ends, by either side.</summary>
        Action OnClose { get; set; }
        /// <summary>Called for every complete text message.</summary>
        Action<string> OnMessage { get; set; }
        /// <summary>Called when reading or writing fails.</summary>
        Action<Exception> OnError { get; set; }
        /// <summary>Data of the opening handshake.</summary>
        IWebSocketConnectionInfo ConnectionInfo { get; }
        /// <summary>Sends a text message.</summary>
        Task Send(string message);
        /// <summary>Sends a close frame and closes the connection.</summary>
        void Close();
    }
}
