/*
 * Same members and order as RegistrationStatus; Accepted is 0 and the default.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum BootNotificationResponseStatus
    {
        Accepted,
        Pending,
        Rejected 
    }
}
