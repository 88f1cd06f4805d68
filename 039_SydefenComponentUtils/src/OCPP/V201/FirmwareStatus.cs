namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Progress of a firmware update that the charging station reports.
    /// </summary>
    public enum FirmwareStatus
    {
        Downloaded,
        DownloadFailed,
        Downloading,
        DownloadScheduled,
        DownloadPaused,
        Idle,
        InstallationFailed,
        Installing,
        Installed,
        InstallRebooting,
        InstallScheduled,
        InstallVerificationFailed,
        InvalidSignature,
        SignatureVerified,
    }
}
