/*
 * Schedule rate unit; numbered like ChargingScheduleChargingRateUnit, A being 0.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChargingRateUnitType
    {
        A, //Amperes
        W //Watts
    }
}
