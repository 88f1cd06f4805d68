namespace AegisImplicitMail
{
    /// <summary>
    /// A mail that MimeMailer sends as a MIME message (text body, attachments as base64 parts).
    /// </summary>
    public class MimeMailMessage : AbstractMailMessage
    {
    }
}
