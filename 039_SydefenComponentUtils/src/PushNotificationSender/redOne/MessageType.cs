/*
 * Classifies redOne messages; CallStart through CallSign are aliases of the four call events, so
 * CallStart equals EventCallStarted, which is 2.
 */
namespace Sydefen.ComponentUtils.PushNotificationSender.redOne
{
    public enum MessageType
    {
        Other,
        CommandAnswer,
        EventCallStarted,
        EventCallDone,
        EventCallRejected,
        EventCallConfirmed,
        // the push notification sender's names
        CallStart = EventCallStarted,
        CallDone = EventCallDone,
        CallReject = EventCallRejected,
        CallSign = EventCallConfirmed
    }
}
