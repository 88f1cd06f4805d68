namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// Both servers of a mail account.
    /// </summary>
    public class MailerSettings
    {
        public MailerSettings(SmtpSettings SmtpSettings, Pop3Settings Pop3Settings)
        {
            this.SmtpSettings = SmtpSettings;
            this.Pop3Settings = Pop3Settings;
        }

        public SmtpSettings SmtpSettings { get; set; }
        public Pop3Settings Pop3Settings { get; set; }
    }
}
