/*
 * Answers a set charging profile request: accepted, rejected or not supported.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    public enum SetChargingProfileResponseStatus
    {
        Accepted,

        Rejected,

        NotSupported
    }
}
