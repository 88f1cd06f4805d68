/*
 * Same two members and order as ResetResponseStatus.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ResetStatus
    {
        Accepted,
        Rejected
    }
}
