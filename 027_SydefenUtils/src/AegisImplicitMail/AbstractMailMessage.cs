using System.Net.Mail;

namespace AegisImplicitMail
{
    /// <summary>
    /// Base of the messages the mailer sends: sender, recipients, subject, body, their encodings
    /// and the attachments, as System.Net.Mail's message holds them.
    /// </summary>
    public abstract class AbstractMailMessage : MailMessage
    {
    }
}
