/*
 * Registration outcomes numbered like BootNotificationResponseStatus, Accepted 0 to Rejected 2.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum RegistrationStatus
    {
        Accepted,
        Pending,
        Rejected 
    }
}
