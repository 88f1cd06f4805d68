/*
 * Names a monitor type: upper or lower threshold, delta, or periodic.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum Monitor
    {
        UpperThreshold,
        LowerThreshold,
        Delta,
        Periodic,
        PeriodicClockAligned
    }
}
