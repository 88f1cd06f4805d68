/*
 * Answer to an availability change; values 0 to 2 match AvailabilityStatus.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChangeAvailabilityResponseStatus
    {
        Accepted,
        Rejected ,
        Scheduled 
    }
}
