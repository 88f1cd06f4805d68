/*
 * Same members and order as ChargingProfileRecurrencyKind; Daily is 0.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum RecurrencyKindType
    {
        Daily,
        Weekly 
    }
}
