/*
 * Answers a firmware unpublish request: download ongoing, no firmware or unpublished.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{    
    public enum UnpublishFirmwareStatus
    {
        DownloadOngoing,
        
        NoFirmware,

        Unpublished
    }
}
