/*
 * Numbered like RemoteStartStopStatus: Accepted 0, Rejected 1.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum RemoteStartTransactionResponseStatus
    {
        Accepted,
        Rejected 
    }
}
