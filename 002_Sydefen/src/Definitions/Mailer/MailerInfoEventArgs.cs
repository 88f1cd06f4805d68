using System;

namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// A progress or error text of a mail client.
    /// </summary>
    public class MailerInfoEventArgs : EventArgs
    {
        public string message;
    }
}
