/*
 * Selects which purpose of charging profile a clear request targets.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{    
    public enum ClearChargingProfileRequestChargingProfilePurpose
    {
        ChargePointMaxProfile,

        TxDefaultProfile,

        TxProfile
    }
}
