/*
 * Answers a display message query with Accepted or Unknown.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum GetDisplayMessagesStatus
    {
        Accepted,
        Unknown
    }
}
