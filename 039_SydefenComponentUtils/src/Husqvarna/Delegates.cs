/*
 * Handler types for Husqvarna debug output, websocket errors and websocket messages.
 */
namespace Sydefen.ComponentUtils.Husqvarna;

public delegate void DebugDelegate(DebugEventArgs Args);
public delegate void WebsocketErrorDelegate(WebsocketErrorEventArgs Args);
public delegate void WebSocketMessageDelegate(WebSocketMessageEventArgs Args);
