/*
 * Accepted 0, Rejected 1, as in both remote start and stop response enums.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum RemoteStartStopStatus
    {
        Accepted,
        Rejected 
    }
}
