/*
 * Says why a reservation ended: it expired or was removed.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum ReservationUpdateStatus
    {
        Expired,
        Removed
    }
}
