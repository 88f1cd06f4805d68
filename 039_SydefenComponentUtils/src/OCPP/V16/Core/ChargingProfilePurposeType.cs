/*
 * Same three members and order as ChargingProfilePurpose.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChargingProfilePurposeType
    {
        ChargePointMaxProfile,
        TxDefaultProfile,
        TxProfile
    }
}
