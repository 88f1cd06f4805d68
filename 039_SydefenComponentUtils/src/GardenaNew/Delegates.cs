/*
 * Handler types for Gardena debug output, websocket errors and websocket messages.
 */
namespace Sydefen.ComponentUtils.GardenaNew;

public delegate void DebugDelegate(DebugEventArgs Args);
public delegate void WebsocketErrorDelegate(WebsocketErrorEventArgs Args);
public delegate void WebSocketMessageDelegate(WebSocketMessageEventArgs Args);
