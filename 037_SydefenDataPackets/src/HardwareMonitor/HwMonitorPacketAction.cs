namespace Sydefen.DataPackets.HardwareMonitor
{
    /// <summary>
    /// Actions a hardware monitor packet can request.
    /// </summary>
    public enum HwMonitorPacketAction
    {
        None,
        Init,
        Refresh,
        Reset,
        UpdateServer,

        // The hardware monitor view's names: the first sensor list, a refresh of it, the list
        // sent to the server.
        INIT = Init,
        UPDATE = Refresh,
        SERVER_UPDATE = UpdateServer,
    }
}
