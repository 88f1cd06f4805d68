/*
 * Same members and order as ChangeAvailabilityResponseStatus; Accepted is the default.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum AvailabilityStatus
    {
        Accepted,
        Rejected ,
        Scheduled 
    }
}
