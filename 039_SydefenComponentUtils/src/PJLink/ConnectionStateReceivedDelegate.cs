/*
 * Handler type that receives PJLink connection state event arguments.
 */
namespace Sydefen.ComponentUtils.PJLink
{
    public delegate void ConnectionStateReceivedDelegate(ConnectionStateReceivedEventArgs Args);
}
