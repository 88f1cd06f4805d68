namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// The incoming mail server (POP3) of a mail account and how its mails are fetched: every
    /// AutoFetchIntervallMinutes (0: only on request), only the latest or those of the last days,
    /// attachments stored in AttachmentStorrage, mails left on or deleted from the server.
    /// </summary>
    public class Pop3Settings
    {
        public Pop3Settings(string ServerName, int Port, bool UseSsl, string UserName, string UserPassword,
            bool APOP_Authentication, int AutoFetchIntervallMinutes, string AttachmentStorrage,
            bool LeaveMailCopyOnServer, bool AutoDeleteMailsFromServer, int DeleteMailsOnSeverAfterDays,
            bool FetchOnlyLatest, int LastDaysToFetch)
        {
            this.ServerName = ServerName;
            this.Port = Port;
            this.UseSsl = UseSsl;
            this.UserName = UserName;
            this.UserPassword = UserPassword;
            this.APOP_Authentication = APOP_Authentication;
            this.AutoFetchIntervallMinutes = AutoFetchIntervallMinutes;
            this.AttachmentStorrage = AttachmentStorrage;
            this.LeaveMailCopyOnServer = LeaveMailCopyOnServer;
            this.AutoDeleteMailsFromServer = AutoDeleteMailsFromServer;
            this.DeleteMailsOnSeverAfterDays = DeleteMailsOnSeverAfterDays;
            this.FetchOnlyLatest = FetchOnlyLatest;
            this.LastDaysToFetch = LastDaysToFetch;
        }

        public string ServerName { get; set; }
        public int Port { get; set; }
        public bool UseSsl { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        /// <summary>
        /// Log in with APOP (secure password authentication) instead of user and password.
        /// </summary>
        public bool APOP_Authentication { get; set; }
        public int AutoFetchIntervallMinutes { get; set; }
        public string AttachmentStorrage { get; set; }
        public bool LeaveMailCopyOnServer { get; set; }
        public bool AutoDeleteMailsFromServer { get; set; }
        public int DeleteMailsOnSeverAfterDays { get; set; }
        public bool FetchOnlyLatest { get; set; }
        public int LastDaysToFetch { get; set; }
    }
}
