/*
 * Answers a clear charging profile request with Accepted or Unknown.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    public enum ClearChargingProfileResponseStatus
    {
        Accepted,

        Unknown
    }
}
