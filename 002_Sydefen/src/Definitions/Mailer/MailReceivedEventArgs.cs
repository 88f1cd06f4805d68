using System;

namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// Mails fetched from the POP3 server, as XML: a "mails" element with one "mail" element each
    /// (From, To, Subject, Date, Body, Attachments with the stored file names).
    /// </summary>
    public class MailReceivedEventArgs : EventArgs
    {
        public string receivedMails;
    }
}
