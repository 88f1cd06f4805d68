namespace Sydefen.Definitions.Mailer
{
    public delegate void SmtpInfoDelegate(MailerInfoEventArgs args);
}
