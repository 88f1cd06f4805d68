/*
 * Says what triggered an event: an alert, a delta or a period.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum EventTrigger
    {
        Alerting,
        Delta,
        Periodic
    }
}
