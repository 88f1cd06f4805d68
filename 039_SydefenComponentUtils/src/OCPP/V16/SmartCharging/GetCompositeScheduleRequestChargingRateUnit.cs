/*
 * Picks the rate unit of a requested composite schedule: amperes or watts.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    public enum GetCompositeScheduleRequestChargingRateUnit
    {
        A,

        W
 }
}
