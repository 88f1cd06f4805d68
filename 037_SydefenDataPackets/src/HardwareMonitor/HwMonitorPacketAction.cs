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
    }
}
