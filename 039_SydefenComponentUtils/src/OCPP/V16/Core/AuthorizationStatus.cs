/*
 * Same members and order as IdTagInfoStatus, so integer casts keep meaning.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum AuthorizationStatus
    {
        Accepted ,
        Blocked ,
        Expired ,
        Invalid ,
        ConcurrentTx 
    }
}
