/*
 * Id tag states numbered 0 to 4, as in AuthorizationStatus.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum IdTagInfoStatus
    {
        Accepted,
        Blocked,
        Expired,
        Invalid,
        ConcurrentTx 
    }
}
