/*
 * Profile purpose, numbered like ChargingProfilePurposeType; ChargePointMaxProfile is 0.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChargingProfilePurpose
    {
        ChargePointMaxProfile,
        TxDefaultProfile,
        TxProfile 
    }
}
