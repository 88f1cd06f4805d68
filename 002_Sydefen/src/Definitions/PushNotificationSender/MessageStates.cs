namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// States a push notification (an alarm message to a person) goes through, from sending to
    /// its confirmation.
    /// </summary>
    public enum MessageStates
    {
        NoMessage,
        Started,
        Sending,
        Sent,
        Signed,
        Done,
        Completed,
        Rejected,
        Error,
        Aborted,
        Gone,
        SourceGone,
        // The names the redOne client gives the states of a call.
        unkown = NoMessage,
        send = Sent,
        done = Done,
        aborted = Aborted,
        gone = Gone,
        error = Error
    }
}
