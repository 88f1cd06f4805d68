using System.Net.Mail;

namespace AegisImplicitMail
{
    /// <summary>
    /// A file attached to a MimeMailMessage; its name in the mail is the file's name.
    /// </summary>
    public class MimeAttachment : Attachment
    {
        public MimeAttachment(string fileName) : base(fileName)
        {
        }

        public AttachmentLocation Location { get; set; } = AttachmentLocation.Attachmed;
    }
}
