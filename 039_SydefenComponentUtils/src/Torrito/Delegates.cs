/*
 * Handler types for Torrito connection changes, debug output and token changes, one argument each.
 */
using Sydefen.Definitions.Logger;

namespace Sydefen.ComponentUtils.Torrito
{
    public delegate void ConnectionChanedEventDelegate(ConnectionChanedEventArgs Args);
    public delegate void DebugEventDelegate(DebugEventArgs Args);
    public delegate void TokenChanedEventDelegate(TokenChanedEventArgs Args);
}
