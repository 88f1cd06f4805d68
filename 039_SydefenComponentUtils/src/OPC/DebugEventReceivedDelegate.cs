/*
 * Handler type for the OnDebug event of IOpcClient.
 */
namespace Sydefen.ComponentUtils.OPC
{
    public delegate void DebugEventReceivedDelegate(DebugEventArgs Args);
}
