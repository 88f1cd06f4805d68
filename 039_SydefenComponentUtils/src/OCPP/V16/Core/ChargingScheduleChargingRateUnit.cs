/*
 * Same two members and order as ChargingRateUnitType.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChargingScheduleChargingRateUnit
    {
        A, //Amperes
        W //Watts
    }
}
