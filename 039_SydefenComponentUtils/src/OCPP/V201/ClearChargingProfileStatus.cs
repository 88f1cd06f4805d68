/*
 * Answers an OCPP 2.0.1 charging profile clear with Accepted or Unknown.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum ClearChargingProfileStatus
    {
        Accepted,
        Unknown
    }
}
