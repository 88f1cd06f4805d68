/*
 * Declares delegate types for handling received server console packets and for reporting
 * connection state changes.
 */
using Sydefen.DataPackets.ServerConsole;

namespace Sydefen.WcfService.Implementation
{
    public delegate void ServerMessageReceived(ConsoleMessagePacket value);

    
}
namespace Sydefen.WcfService.Implementation
{
    public delegate void WcfServerConnectedDelegate(bool IsConnected);

}
