/*
 * Handler types for Nanoleaf websocket errors, state changes, debug output and connection changes.
 */
namespace Sydefen.ComponentUtils.Nanoleaf
{
    public delegate void WebsocketErrorDelegate(WebsocketErrorEventArgs Args);
    public delegate void StateDelegate(StateEventArgs Args);
    public delegate void DebugDelegate(DebugEventArgs Args);
    public delegate void ConnectionDelegate(ConnectionEventArgs Args);
}
