/*
 * Handler types for Feig reader connection changes, reader status, notifications and debug output,
 * one event argument each.
 */
namespace Sydefen.ComponentUtils.Feig
{
    public delegate void ReaderConnectionDelegate(ReaderConnectionEventArgs Args);
    public delegate void ReaderStatusDelegate(ReaderStatusEventArgs Args);
    public delegate void NotificationDelegate(NotificationEventArgs Args);
    public delegate void DebugDelegate(DebugEventArgs Args);
}
