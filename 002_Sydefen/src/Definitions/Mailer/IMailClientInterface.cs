namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// A component that sends and fetches mails: it is set up with both servers of its account
    /// (and optionally a file of the mails already seen) and reports fetched mails.
    /// </summary>
    public interface IMailClientInterface
    {
        event MailReceivedDelegate OnMailReceived;

        void InitMailClient(MailerSettings settings);

        void InitMailClient(MailerSettings settings, string seenUidsFile);
    }
}
