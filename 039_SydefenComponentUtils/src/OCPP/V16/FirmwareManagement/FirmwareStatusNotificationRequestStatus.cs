/*
 * Reports each stage of a firmware update, from downloading through installing, with a failure
 * state for both.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement
{
    public enum FirmwareStatusNotificationRequestStatus
    {
        Downloaded,

        DownloadFailed,

        Downloading,

        Idle,

        InstallationFailed,

        Installing,

        Installed
    }
}
