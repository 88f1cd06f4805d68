namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// Which values of a channel send a notification: any value, only true, only false. The
    /// editor names them ANY, ON and OFF.
    /// </summary>
    public enum SendTrigger
    {
        Always = 0,
        OnTrue = 1,
        OnFalse = 2,

        ANY = Always,
        ON = OnTrue,
        OFF = OnFalse
    }
}
