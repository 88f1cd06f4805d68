/*
 * Names three kinds of monitoring: threshold, delta and periodic.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum MonitoringCriterion
    {
        ThresholdMonitoring,
        DeltaMonitoring,
        PeriodicMonitoring
    }
}
