/*
 * Declares the connection, debug and state event delegate types.
 */
namespace Sydefen.ComponentUtils.CommeoCcuHV
{
    public delegate void ConnectionDelegate(ConnectionEventArgs Args);

    public delegate void DebugDelegate(DebugEventArgs Args);

    public delegate void StateDelegate(StateEventArgs Args);
}
