namespace Sydefen.Definitions.Mailer
{
    public delegate void MailReceivedDelegate(MailReceivedEventArgs args);
}
