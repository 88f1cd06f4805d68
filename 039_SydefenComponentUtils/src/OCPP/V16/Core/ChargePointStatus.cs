/*
 * Connector states from Available (0, the default) to Faulted (8).
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChargePointStatus
    {
        Available,
        Preparing,
        Charging,
        SuspendedEVSE,
        SuspendedEV,
        Finishing,
        Reserved,
        Unavailable,
        Faulted
    }
}
