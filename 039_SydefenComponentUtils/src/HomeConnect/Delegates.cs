/*
 * Handler types for Home Connect connection changes, debug output and sent requests, plus a
 * separate pair for the event stream's connection and its events.
 */
namespace Sydefen.ComponentUtils.HomeConnect
{
    public delegate void HomeConnectConnectionDelegate(HomeConnectConnectionEventArgs Args);
    public delegate void HomeConnectDebugDelegate(HomeConnectDebugEventArgs Args);
    public delegate void HomeConnectSentRequestsDelegate(HomeConnectSentRequestsEventArgs Args);
    public delegate void HomeConnectEventStreamConnectionDelegate(HomeConnectEventStreamConnectionEventArgs Args);
    public delegate void HomeConnectEventStreamDelegate(HomeConnectEventStreamEventArgs Args);
}
