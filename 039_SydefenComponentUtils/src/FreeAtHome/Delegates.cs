/*
 * Handler types for free@home websocket connection changes, websocket errors and messages, state
 * updates, debug output and connection changes, one argument each.
 */
namespace Sydefen.ComponentUtils.FreeAtHome;

public delegate void WebsocketConnectionDelegate(WebsocketConnectionEventArgs Args);
public delegate void WebsocketErrorDelegate(WebsocketErrorEventArgs Args);
public delegate void StateUpdateDelegate(StateUpdateEventArgs Args);
public delegate void WebSocketMessageDelegate(WebSocketMessageEventArgs Args);
public delegate void DebugDelegate(DebugEventArgs Args);
public delegate void ConnectionDelegate(ConnectionEventArgs Args);
