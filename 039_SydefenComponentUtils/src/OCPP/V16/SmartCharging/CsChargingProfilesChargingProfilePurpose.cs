/*
 * Holds the same three purposes, in the same order and with the same values, as
 * ClearChargingProfileRequestChargingProfilePurpose.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    public enum CsChargingProfilesChargingProfilePurpose
    {
        ChargePointMaxProfile,

        TxDefaultProfile,

        TxProfile
    }
}
