/*
 * Handler type for the OnConnection event of IOpcClient.
 */
namespace Sydefen.ComponentUtils.OPC
{
    public delegate void ConnectionEventReceivedDelegate(ConnectionEventArgs Args);
}
