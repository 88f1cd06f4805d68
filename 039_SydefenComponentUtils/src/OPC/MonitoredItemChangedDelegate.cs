/*
 * Handler type for the OnItemChanged event of IOpcClient.
 */
namespace Sydefen.ComponentUtils.OPC
{
    public delegate void MonitoredItemChangedDelegate(MonitoredItemChangedEventArgs Args);
}
