/*
 * Handler types for FTConnect debug output, connection changes, messages, tunnel events and state
 * changes, one argument each.
 */
namespace Sydefen.ComponentUtils.FTConnect
{
    public delegate void DebugDelegate(DebugEventArgs Args);
    public delegate void ConnectionDelegate(ConnectionEventArgs Args);
    public delegate void MessageDelegate(MessagesEventArgs Args);
    public delegate void TunnelDelegate(TunnelEventArgs Args);
    public delegate void StateChangedDelegate(StateChangedEventArgs Args);
}
