/*
 * Operational state requested; Inoperative 0, Operative 1, as in AvailabilityType.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChangeAvailabilityRequestType
    {
        Inoperative,
        Operative
    }
}
