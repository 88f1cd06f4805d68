/*
 * Reset answer; Accepted 0 and Rejected 1, numbered like ResetStatus.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ResetResponseStatus
    {
        Accepted ,
        Rejected
    }
}
