namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// How the emailer sends the mails it fetched: the mails' XML as it is, or their bodies and
    /// attachment names (per filter token channel).
    /// </summary>
    public enum EMailerReceivedMailOutputTypes
    {
        ReceivedMailTypeMIME = 0,
        ReceivedMailTypeInternalElements = 1
    }
}
