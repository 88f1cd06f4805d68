/*
 * Recurrence of a profile; Daily 0, Weekly 1, as in RecurrencyKindType.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChargingProfileRecurrencyKind
    {
        Daily,
        Weekly 
    }
}
