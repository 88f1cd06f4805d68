/*
 * Contract for building a mail message from a sender, recipient lists, attachment strings, subject
 * and body, then sending it with a completion callback.
 */
using System.Collections.Generic;
using System.Net.Mail;

namespace AegisImplicitMail
{
    internal interface IMailer
    {
        AbstractMailMessage GenerateMail(IMailAddress sender, List<IMailAddress> toAddresses, List<IMailAddress> ccAddresses, List<IMailAddress> bccAddresses, List<string> attachmentsList, string subject, string body);

        void Send(AbstractMailMessage message, SendCompletedEventHandler onSendCallBack);
    }
}
