/*
 * Declares the SMTP client contract and an info delegate. A client is set up through Init, takes
 * mails through a queue and reports errors and info lines through its two events.
 */
using System;
using Sydefen.Definitions.Mailer;

namespace Sydefen.Utils.EMailTools
{
    public interface ISmtpClient : IDisposable
    {
        event SmtpInfoDelegate OnSmtpError;
        event SmtpInfoDelegate OnSmtpInfo;

        void Dispose();

        /// <summary>
        /// The second overload takes no MailEncoding argument.
        /// </summary>
        void Init(SmtpSettings settings, int timeout, MailEncoding encoding);
        void Init(SmtpSettings settings, int timeout);

        /// <summary>
        /// With the flag left at false, adding a message only queues it.
        /// </summary>
        void AddMessageToQueue(MailData mailData, bool bStartThreadIfNotAlive = false);

        int GetSendDelay();
        bool GetPopBeforeSmtp();
    }

    public delegate void InfoDelegate(InfoEventArgs args);
}
