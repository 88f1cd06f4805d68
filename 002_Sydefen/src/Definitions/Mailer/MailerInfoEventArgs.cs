using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// A progress or error text of a mail client; a fetch reports its progress in the nullable
    /// members (null: not part of this report) and at its end the UIDs of the mails seen so far.
    /// </summary>
    public class MailerInfoEventArgs : EventArgs
    {
        public string message;
        public int? TotalNumberOfMails;
        public int? CurrentMailNumber;
        public double? Progress;
        public bool? Started;
        public bool? Finished;
        public Dictionary<string, DateTime> SeenIds;
    }
}
