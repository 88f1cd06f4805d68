namespace Sydefen.Definitions.Mailer
{
    public delegate void Pop3InfoDelegate(MailerInfoEventArgs args);
}
