/*
 * Declares the delegate types for debug output, connection changes, and websocket errors, messages
 * and connection events.
 */
namespace Sydefen.ComponentUtils.Casambi
{
    public delegate void DebugDelegate(DebugEventArgs Args);

    public delegate void ConnectionDelegate(ConnectionEventArgs Args);

    public delegate void WebsocketErrorDelegate(WebsocketErrorEventArgs Args);

    public delegate void WebSocketMessageDelegate(WebSocketMessageEventArgs Args);

    public delegate void WebsocketConnectionDelegate(WebsocketConnectionEventArgs Args);
}
