using System.Collections.Generic;

namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// One mail to send: recipients, text and the files to attach (full paths).
    /// </summary>
    public class MailData
    {
        public List<string> ToAddresses = new List<string>();
        public List<string> CCAddresses = new List<string>();
        public List<string> BCCAddresses = new List<string>();
        public List<string> FileAttachements = new List<string>();
        public string Subject;
        public string Body;
        public string Signature;
    }
}
