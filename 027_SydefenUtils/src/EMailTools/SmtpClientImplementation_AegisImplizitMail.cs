/* Eine detaillierte Anleitung zur Konfiguration ausgehender Email-Server (SMTP) in .NET-Projekten finden Sie unter http://www.codeproject.com/Articles/990595/Configuring-SMTP-Email-client-in-NET
 * Es stehen Optionen für die Verwendung von STARTTLS, SSL/TLS und dem bevorzugten IPv4/IPv6-Transfer-Modus zur Verfügung.
 * Darüber hinaus ist das Diagnose-Target für die Fehlersuche vorhanden.
 * 
 * Beispiel einer Config in Web- oder App-Config.
 * 
	 <system.net>
	<mailSettings>
		<smtp from="...">
			<network host="..." username="..." password="xxxxxx" port="25" enableSsl="true" />
		</smtp>
	</mailSettings>
	</system.net>
	  <system.diagnostics>
		<sources>
			<source name="System.Net" maxdatasize="1024">
				<listeners>
					<add name="MailFileLog"/>
				</listeners>
			</source>
		</sources>
		<sharedListeners>
			<add name="MailFileLog" 
							 type="System.Diagnostics.TextWriterTraceListener" 
							 initializeData="MailLogFile.log" />
		</sharedListeners>
		<switches>
			<add name="System.Net" value="Verbose" />
		</switches>
	</system.diagnostics>
*/


using AegisImplicitMail;
using Sydefen.Definitions;
using Sydefen.Definitions.Mailer;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.Utils.EMailTools
{
    /// <summary>
    /// Sends queued mail with AegisClient. Init starts one lowest-priority thread that works
    /// through _MessageQueue in order and builds a MimeMailMessage from each MailData. SendMail
    /// then sends each message on a separate task, so the queue thread never waits for delivery.
    /// Dispose stops the thread, and AddMessageToQueue can start it again.
    /// </summary>
    public class SmtpClientImplementation_AegisImplizitMail : IDisposable, ISmtpClient
    {

        #region private data

        /// <summary>
        /// Keeps repeated Init calls from starting a second send thread; Dispose resets it.
        /// </summary>
        private bool _Initialized = false;

        private SmtpSettings _Settings;

        /// <summary>
        /// Passed unchanged to each AegisClient.
        /// </summary>
        private int _Timeout = 60000;

        /// <summary>
        /// Written by callers and read by the send thread; access is locked on the list itself.
        /// </summary>
        private List<MailData> _MessageQueue = new List<MailData>();

        private Thread _SendThread;

        /// <summary>
        /// Checked once per pass of the outer loop, so a stop takes effect after the current batch
        /// and the following one-second sleep.
        /// </summary>
        private volatile bool _SendThreadStopRequested = false;

        /// <summary>
        /// Applied to the From display name, the headers, the subject and the body.
        /// </summary>
        private Encoding Encoding = System.Text.Encoding.UTF8;

        private volatile bool _sendingFinished = true;
        #endregion

        #region events
        public event SmtpInfoDelegate OnSmtpInfo;

        public event SmtpInfoDelegate OnSmtpError;
        #endregion

        #region public functions
        /// <summary>
        /// Maps the enum to a .NET encoding and then runs the normal Init. UTF8 and any value not
        /// listed fall through to UTF-8.
        /// </summary>
        public void Init(SmtpSettings settings, int timeout, MailEncoding encoding)
        {
            // Select encoding

            switch (encoding)
            {
                case MailEncoding.ASCII: { Encoding = System.Text.Encoding.ASCII; break; }

                case MailEncoding.BigEndianUnicode: { Encoding = System.Text.Encoding.BigEndianUnicode; break; }

                case MailEncoding.ANSI: { Encoding = System.Text.Encoding.Default; break; }

                case MailEncoding.Unicode: { Encoding = System.Text.Encoding.Unicode; break; }

                case MailEncoding.UTF32: { Encoding = System.Text.Encoding.UTF32; break; }

                case MailEncoding.UTF7: { Encoding = System.Text.Encoding.UTF7; break; }

                case MailEncoding.UTF8:
                default: { Encoding = System.Text.Encoding.UTF8; break; }
                // Although it comes after default, this case is still chosen for latin1, because a
                // switch picks its branch by value, not by position.
                case MailEncoding.latin1: { Encoding = System.Text.Encoding.GetEncoding("iso-8859-1"); break; }
            }

            Init(settings, timeout);
        }

        /// <summary>
        /// Settings and timeout are replaced on every call. The running thread reads _Settings for
        /// each mail, so changes apply to mail prepared after this call.
        /// </summary>
        public void Init(SmtpSettings settings, int timeout)
        {
            _Timeout = timeout;
            _Settings = settings;

            // Only start the sending thread once
            if (!_Initialized)
            {
                _SendThreadStopRequested = false;
                _SendThread = new Thread(SendThreadFunction);
                _SendThread.Priority = ThreadPriority.Lowest;
                _SendThread.Start();
            }
            _Initialized = true;
        }

        public int GetSendDelay()
        {
            return _Settings.SendDelay;
        }

        public bool GetPopBeforeSmtp()

        {
            return _Settings.PopBeforeSmtp;
        }


        /// <summary>
        /// The thread is restarted only when the caller asks for it, a stop was requested and the
        /// old thread has already ended, which is the case after Dispose. Otherwise the mail is
        /// only appended under the lock.
        /// </summary>
        public void AddMessageToQueue(MailData mailData, bool bStartThreadIfNotAlive = false)
        {
            if (bStartThreadIfNotAlive)
            {
                if (_SendThreadStopRequested)
                {
                    _SendThreadStopRequested = false;

                    if (_SendThread != null)
                    {
                        if (!_SendThread.IsAlive)
                        {
                            _SendThread.Abort();
                            _SendThread = new Thread(SendThreadFunction);
                            _SendThread.Priority = ThreadPriority.Lowest;
                            _SendThread.Start();
                        }
                    }
                }
            }
            lock (_MessageQueue)
            {
                _MessageQueue.Add(mailData);
            }
        }

        #endregion

        #region helper functions
        /// <summary>
        /// Polls the queue once per second. The head item is read under the lock but stays in the
        /// queue until it has been handled, then it is removed.
        /// </summary>
        private void SendThreadFunction()
        {
            MimeMailMessage mail = new MimeMailMessage();

            try
            {
                while (!_SendThreadStopRequested)
                {
                    while (_MessageQueue.Count > 0)
                    {
                        try
                        {
                            MailData mailData;
                            lock (_MessageQueue)
                            {
                                mailData = _MessageQueue[0];
                            }

                            mail = PrepareMail(mailData);

                            if (mail != null)
                            {
                                // A mail with no recipient in To, CC or Bcc is reported and then
                                // dropped, not sent.
                                if (mail.To.Count == 0 && mail.CC.Count == 0 && mail.Bcc.Count == 0)
                                {
                                    OnSmtpError?.Invoke(new MailerInfoEventArgs() { message = "no recipient defined." });
                                }
                                else
                                {
                                    // Returns at once, so the entry leaves the queue before the
                                    // send has finished or failed.
                                    SendMail(mail, mailData.FileAttachements);
                                }
                            }


                            // Now we can remove the message from the queue
                            lock (_MessageQueue)
                            {
                                // Also reached when PrepareMail returned null, so a mail that
                                // cannot be built is dropped after its error was reported.
                                _MessageQueue.RemoveAt(0);
                            }
                        }
                        catch (Exception ex)
                        {
                            string tmpMsg = "Mailer inner loop exception: " + ex.Message;
                            SimpleTrace.Error(tmpMsg);
                            OnSmtpError?.Invoke(new MailerInfoEventArgs() { message = tmpMsg });
                        }
                    }

                    // Mail added while the thread sleeps waits up to about a second.
                    Thread.Sleep(1000);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // ResetAbort lets the thread end normally after Dispose aborts it.
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Each mail gets its own AegisClient on a separate task, so several sends can run at the
        /// same time. Exceptions from the send are swallowed; only the client's info events,
        /// forwarded through Client_OnInfo, reach listeners.
        /// </summary>
        private void SendMail(MimeMailMessage mail, List<string> attachments)
        {
            Task.Factory.StartNew(() =>
            {
                using (var client = new AegisClient(_Settings, _Timeout))
                {
                    try
                    {
                        client.OnInfo += Client_OnInfo;

                        client.SendMail(mail, attachments);
                    }
                    catch
                    {
                    }
                }
            });
        }

        /// <summary>
        /// Forwards AegisClient info text to OnSmtpInfo listeners.
        /// </summary>
        private void Client_OnInfo(InfoEventArgs args)
        {
            OnSmtpInfo?.Invoke(new MailerInfoEventArgs() { message = args.message });
        }

        /// <summary>
        /// Requests a stop and then polls IsAlive in a tight loop. Once
        /// TimeFunctions.IsTimeoutEllapsed reports that 1000 ms have passed since the request,
        /// Abort is called on each pass until the thread has ended.
        /// </summary>
        public void Dispose()
        {
            _SendThreadStopRequested = true;
            int timestamp = System.Environment.TickCount;

            if (_SendThread != null)
            {
                while (_SendThread.IsAlive)
                {
                    if (TimeFunctions.IsTimeoutEllapsed(timestamp, 1000))
                    {
                        _SendThread.Abort();
                    }
                }
            }

            _Initialized = false;
        }

        /// <summary>
        /// Builds the MIME message from the settings and the MailData. On any exception the error
        /// is reported and null is returned, and the caller then drops the entry.
        /// </summary>
        private MimeMailMessage PrepareMail(MailData mailData)
        {
            MimeMailMessage mailMessage = new MimeMailMessage();
            try
            {
                // From
                if (_Settings.FromAddress != null)
                {
                    // Without a FromAddress, no sender is set on the message.
                    mailMessage.From = new MailAddress(_Settings.FromAddress, _Settings.FromName, Encoding);
                }

                mailMessage.HeadersEncoding = Encoding;
                mailMessage.SubjectEncoding = Encoding;
                mailMessage.BodyEncoding = Encoding;

                // AddressTo
                if (mailData.ToAddresses != null)
                {
                    foreach (string to in mailData.ToAddresses)
                    {
                        if (to != string.Empty)
                        {
                            mailMessage.To.Add(to.Replace(" ", string.Empty));
                        }
                    }
                }

                // Address
                if (mailData.CCAddresses != null)
                {
                    foreach (string cc in mailData.CCAddresses)
                    {
                        if (cc != string.Empty)
                        {
                            mailMessage.CC.Add(cc.Replace(" ", string.Empty));
                        }
                    }
                }

                // BCC
                if (mailData.BCCAddresses != null)
                {
                    foreach (string bcc in mailData.BCCAddresses)
                    {
                        if (bcc != string.Empty)
                        {
                            mailMessage.Bcc.Add(bcc.Replace(" ", string.Empty));
                        }
                    }
                }


                if (mailData.Subject != null)
                {
                    mailMessage.Subject = mailData.Subject;
                }

                if (mailData.Body != null)
                {
                    mailMessage.Body = mailData.Body;
                }

                if (mailData.Signature != null)
                {
                    // The signature follows two line breaks; when Body was null, the text starts
                    // with those line breaks.
                    mailMessage.Body = mailMessage.Body + Environment.NewLine + Environment.NewLine + mailData.Signature;
                }

                if (mailData.FileAttachements != null)
                {
                    foreach (string attachment in mailData.FileAttachements)
                    {
                        // Each entry is a file path that becomes a MIME attachment.
                        mailMessage.Attachments.Add(new MimeAttachment(attachment));
                    }
                }
            }
            catch (Exception ex)
            {
                mailMessage = null;

                string msg = "Mailer: SMTP Error preparing mail (" + ex.Message + ")";

                if (ex.InnerException != null && ex.InnerException.Message != null)
                {
                    msg = msg + " (" + ex.InnerException.Message + ")";
                }

                SimpleTrace.Error(msg);
                OnSmtpError?.Invoke(new MailerInfoEventArgs() { message = msg });
            }

            return mailMessage;
        }
        #endregion

    }
}
