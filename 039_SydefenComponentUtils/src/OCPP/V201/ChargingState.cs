/*
 * Names the charging state of a transaction, from Charging to Idle.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{    
    public enum ChargingState
    {
        Charging,
        EVConnected,
        SuspendedEV,
        SuspendedEVSE,
        Idle
    }
}
