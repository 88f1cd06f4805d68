namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// When the emailer sends its mail: on every change of body or attachments, or on the send
    /// trigger's value (true, false, either). The editor lists them in this order.
    /// </summary>
    public enum EMailerSendTrigger
    {
        SendOnContentChange = 0,
        TriggerOnTrue = 1,
        TriggerOnFalse = 2,
        ChangeValueToTrue = 3
    }
}
