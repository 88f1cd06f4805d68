/*
 * Accepted is 0 here but 1 in ClearCacheStatus; convert by name.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ClearCacheResponseStatus
    {
        Accepted,
        Rejected 
    }
}
