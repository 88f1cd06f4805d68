/*
 * Unknown takes 0, shifting Accepted and Rejected up one against ClearCacheResponseStatus.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ClearCacheStatus
    {
        Unknown,
        Accepted,
        Rejected 
    }
}
