/*
 * Matches RemoteStartStopStatus member for member; Accepted is the default.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum RemoteStopTransactionResponseStatus
    {
        Accepted,
        Rejected 
    }
}
