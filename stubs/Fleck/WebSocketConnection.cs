// Stand-in for Fleck (the fork used by 026): a client of the Fleck12 stand-in's server, seen through Fleck's interface.
using System;
using System.Threading.Tasks;

namespace Fleck
{
    internal class WebSocketConnection : IWebSocketConnection, IWebSocketConnectionInfo
    {
        private readonly Fleck12.IWebSocketConnection _connection;

        public WebSocketConnection(Fleck12.IWebSocketConnection connection)
        {
            _connection = connection;
        }

        public Action OnOpen { get { return _connection.OnOpen; } set { _connection.OnOpen = value; } }
        public Action OnClose { get { return _connection.OnClose; } set { _connection.OnClose = value; } }
        public Action<string> OnMessage { get { return _connection.OnMessage; } set { _connection.OnMessage = value; } }
        public Action<Exception> OnError { get { return _connection.OnError; } set { _connection.OnError = value; } }
        public IWebSocketConnectionInfo ConnectionInfo { get { return this; } }
        public string ClientIpAddress { get { return _connection.ConnectionInfo.ClientIpAddress; } }

        public Task Send(string message)
        {
            return _connection.Send(message);
        }

        public void Close()
        {
            _connection.Close();
        }
    }
}
