namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Progress of publishing a firmware to the local controller's charging stations.
    /// </summary>
    public enum PublishFirmwareStatus
    {
        Idle,
        DownloadScheduled,
        Downloading,
        Downloaded,
        Published,
        DownloadFailed,
        DownloadPaused,
        InvalidChecksum,
        ChecksumVerified,
        PublishFailed,
    }
}
