/*
 * Reports the diagnostics upload state: idle, uploading, uploaded or failed.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement
{    
    public enum DiagnosticsStatusNotificationRequestStatus
    {
        Idle,

        Uploaded,
        
        UploadFailed,
        
        Uploading
    }
}
