/*
 * Declares the debug, state and connection-change delegate types for this namespace.
 */
namespace Sydefen.ComponentUtils.AvmAHA
{
    public delegate void DebugEventDelegate(DebugEventArgs Args);
    public delegate void StatesEventDelegate(StatesEventArgs Args);
    public delegate void ConnectionChanedEEventDelegate(ConnectionChanedEventArgs Args);
}
