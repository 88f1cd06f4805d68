/*
 * Names what kind of monitor or wiring raised an event.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum EventNotification
    {
        HardWiredNotification,
        HardWiredMonitor,
        PreconfiguredMonitor,
        CustomMonitor
    }
}
