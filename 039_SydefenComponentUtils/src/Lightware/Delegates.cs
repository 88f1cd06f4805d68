/*
 * Handler types for Lightware debug messages, connection state, received packets and status, which
 * ILightware's four events use.
 */
namespace Sydefen.ComponentUtils.Lightware
{
    public delegate void DebugMessageReceivedDelegate(DebugMessageReceivedEventArgs Args);
    public delegate void ConnectionStateReceivedDelegate(ConnectionStateReceivedEventArgs Args);
    public delegate void PacketReceivedDelegate(PacketReceivedEventArgs Args);
    public delegate void StatusReceivedDelegate(StatusReceivedEventArgs Args);
}
