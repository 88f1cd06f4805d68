namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// The outgoing mail server of a mail account and how mails are sent through it.
    /// </summary>
    public class SmtpSettings
    {
        public SmtpSettings(string ServerName, int Port, bool SmtpAuth, bool UseTlsOrSsl, bool PopBeforeSmtp,
            string FromAddress, string FromName, string UserName, string UserPassword, int SendDelay,
            bool DeleteAttachmentAfterSend = false)
        {
            this.ServerName = ServerName;
            this.Port = Port;
            this.SmtpAuth = SmtpAuth;
            this.UseTlsOrSsl = UseTlsOrSsl;
            this.PopBeforeSmtp = PopBeforeSmtp;
            this.FromAddress = FromAddress;
            this.FromName = FromName;
            this.UserName = UserName;
            this.UserPassword = UserPassword;
            this.SendDelay = SendDelay;
            this.DeleteAttachmentAfterSend = DeleteAttachmentAfterSend;
        }

        public string ServerName { get; set; }
        public int Port { get; set; }
        public bool SmtpAuth { get; set; }
        public bool UseTlsOrSsl { get; set; }
        /// <summary>
        /// Fetch the mails (POP3) before sending.
        /// </summary>
        public bool PopBeforeSmtp { get; set; }
        public string FromAddress { get; set; }
        public string FromName { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        /// <summary>
        /// Seconds to wait between two mails.
        /// </summary>
        public int SendDelay { get; set; }
        public bool DeleteAttachmentAfterSend { get; set; }
    }
}
