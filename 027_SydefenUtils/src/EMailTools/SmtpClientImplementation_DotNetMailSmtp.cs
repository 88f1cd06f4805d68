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


using Sydefen.Definitions;
using Sydefen.Definitions.Mailer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;

namespace Sydefen.Utils.EMailTools
{
    /// <summary>
    /// Sends queued mail with System.Net.Mail.SmtpClient on one lowest-priority thread. Whenever
    /// the queue is not empty, the thread creates a new SmtpClient, configures it through
    /// PrepareSmtpConnection, sends every queued mail through it synchronously, and afterwards may
    /// delete the attachment files of that batch. Init, AddMessageToQueue and Dispose behave as in
    /// the other queue-based SMTP implementation.
    /// </summary>
    public class SmtpClientImplementation_DotNetMailSmtp : IDisposable, ISmtpClient
    {

        #region private data

        /// <summary>
        /// Points at the client of the current batch, so PrepareSmtpConnection configures the
        /// instance that the send loop is using.
        /// </summary>
        private SmtpClient _Client;

        private bool _Initialized = false;

        private SmtpSettings _Settings;

        /// <summary>
        /// Multiplied by 1000 before it is assigned to SmtpClient.Timeout, which is in
        /// milliseconds; for example 60 becomes 60000 ms.
        /// </summary>
        private int _Timeout = 60000;

        /// <summary>
        /// Accessed from callers and from the send thread; adds and removals lock the list itself.
        /// </summary>
        private List<MailData> _MessageQueue = new List<MailData>();

        private Thread _SendThread;

        private volatile bool _SendThreadStopRequested = false;

        /// <summary>
        /// Used for the From display name and the body.
        /// </summary>
        private Encoding Encoding = System.Text.Encoding.UTF8;
        #endregion

        #region events
        public event SmtpInfoDelegate OnSmtpInfo;

        public event SmtpInfoDelegate OnSmtpError;
        #endregion

        #region public functions
        /// <summary>
        /// Maps the enum to a .NET encoding and then runs the normal Init. UTF8 and any value not
        /// listed give UTF-8.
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
                // Placed after default but still chosen for latin1, because a switch matches by
                // value, not by order.
                case MailEncoding.latin1: { Encoding = System.Text.Encoding.GetEncoding("iso-8859-1"); break; }
            }

            Init(settings, timeout);
        }

        /// <summary>
        /// Replaces settings and timeout on every call and starts the send thread only on the first
        /// call after construction or Dispose.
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
        /// Restarts the thread only when asked to, after a stop request and once the old thread has
        /// ended. The mail is then appended under the lock.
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
        /// Each one-second pass handles a whole batch. If PrepareSmtpConnection fails, the queue is
        /// left unchanged and tried again on the next pass.
        /// </summary>
        private void SendThreadFunction()
        {
            MailMessage mailMessage = new MailMessage();
            // Collects attachment paths across a whole batch; the files are deleted only after the
            // using block has disposed the client and the messages.
            List<string> lstAttachements = new List<string>();

            try
            {
                while (!_SendThreadStopRequested)
                {
                    try
                    {
                        if (_MessageQueue.Count > 0)
                        {
                            // Clear Client
                            using (_Client = new SmtpClient())
                            {
                                if (PrepareSmtpConnection())
                                {
                                    _Client.Timeout = _Timeout * 1000;


                                    while (_MessageQueue.Count > 0)
                                    {
                                        // Disposing each MailMessage also disposes its
                                        // attachments, which releases the file handles before the
                                        // batch's files are deleted.
                                        using (mailMessage = PrepareMail(_MessageQueue[0]))
                                        {
                                            try
                                            {
                                                if (mailMessage != null)
                                                {
                                                    try
                                                    {
                                                        // NOTE That we have to hold the file attachment until the mail is send, otherwise we get an exception
                                                        if (_Settings.DeleteAttachmentAfterSend && _MessageQueue[0].FileAttachements != null)
                                                        {
                                                            // The paths are collected before the send, so the
                                                            // files are deleted even when the send fails.
                                                            lstAttachements.AddRange(_MessageQueue[0].FileAttachements);
                                                        }

                                                        // Synchronous: the thread blocks until the server
                                                        // accepts the mail or the timeout is reached.
                                                        _Client.Send(mailMessage);

                                                        OnSmtpInfo?.Invoke(new MailerInfoEventArgs() { message = "Mail successfully sent" });
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        OnSmtpError?.Invoke(new MailerInfoEventArgs() { message = "Error sending mail. " + ex.Message });
                                                    }
                                                }

                                                // Always remove mail entry in queue to prevent endless restart loop - 
                                                // including clean up of possible attachment files
                                                lock (_MessageQueue) { _MessageQueue.RemoveAt(0); }
                                            }
                                            catch (Exception ex)
                                            {
                                                string tmpMsg = "Mailer inner loop exception: " + ex.Message;
                                                SimpleTrace.Error(tmpMsg);
                                                OnSmtpError?.Invoke(new MailerInfoEventArgs() { message = tmpMsg });
                                            }
                                        }
                                    }
                                }
                            }

                            // Deletion is best effort: missing files are skipped and a failed
                            // delete is only traced.
                            if (_Settings.DeleteAttachmentAfterSend)
                            {
                                foreach (string filename in lstAttachements)
                                {
                                    try
                                    {

                                        if (File.Exists(filename))
                                        {
                                            File.Delete(filename);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        SimpleTrace.DebugError(ex.ToString());
                                    }
                                }
                                lstAttachements.Clear();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception that reaches this handler discards the head of the queue
                        // before it is reported.
                        if (_MessageQueue.Count > 0)
                        {
                            lock (_MessageQueue) { _MessageQueue.RemoveAt(0); }
                        }

                        string msg = "Mailer: SMTP-Error (" + ex.Message + ")";

                        if (ex.InnerException != null && ex.InnerException.Message != null)
                        {
                            msg = msg + " (" + ex.InnerException.Message + ")";
                        }

                        SimpleTrace.Error(msg);
                        OnSmtpError?.Invoke(new MailerInfoEventArgs() { message = msg });
                    }

                    if (_Client != null)
                    {
                        _Client.Dispose();
                    }


                    Thread.Sleep(1000);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Requests a stop and polls IsAlive; once TimeFunctions.IsTimeoutEllapsed reports 10 s,
        /// Abort is called on each pass until the thread has ended, and then the last client is
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            _SendThreadStopRequested = true;
            int timestamp = System.Environment.TickCount;

            if (_SendThread != null)
            {
                while (_SendThread.IsAlive)
                {
                    if (TimeFunctions.IsTimeoutEllapsed(timestamp, 10 * 1000))
                    {
                        _SendThread.Abort();
                    }
                }
            }

            if (_Client != null)
            {
                _Client.Dispose();
            }

            _Initialized = false;
        }

        /// <summary>
        /// Builds a MailMessage from the settings and the MailData; on any exception the error is
        /// reported and null is returned. A null message is not sent and its attachments are not
        /// collected, but the queue entry is still removed.
        /// </summary>
        private MailMessage PrepareMail(MailData mailData)
        {
            MailMessage mailMessage = new MailMessage();
            try
            {
                // From
                if (_Settings.FromAddress != null)
                {
                    mailMessage.From = new MailAddress(_Settings.FromAddress, _Settings.FromName, Encoding);
                }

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

                mailMessage.BodyEncoding = Encoding;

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
                        // Attachment(string) opens the file here, so a missing file throws and
                        // makes PrepareMail return null.
                        mailMessage.Attachments.Add(new Attachment(attachment));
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


        /// <summary>
        /// Configures the current _Client. Credentials are set only when SmtpAuth is true;
        /// EnableSsl follows UseTlsOrSsl in every case.
        /// </summary>
        private bool PrepareSmtpConnection()
        {
            bool bRes = false;
            string ErrorMsg = "";

            try
            {
                // An empty ServerName gives false and an error event, and the queue waits for a
                // later pass.
                if (!string.IsNullOrEmpty(_Settings.ServerName))
                {
                    // Host
                    _Client.Host = _Settings.ServerName;

                    _Client.Port = _Settings.Port;

                    _Client.EnableSsl = _Settings.UseTlsOrSsl;

                    // Authentication
                    if (_Settings.SmtpAuth == true)
                    {
                        NetworkCredential credentials = new NetworkCredential(_Settings.UserName, _Settings.UserPassword);

                        _Client.UseDefaultCredentials = false;
                        _Client.Credentials = credentials;
                    }

                    bRes = true;
                }
                else
                {
                    ErrorMsg = "Mailer: SMTP error - Server name is empty";
                }
            }
            catch (Exception ex)
            {
                // ErrorMsg is still empty at this point, because the server-name branch did not
                // run.
                ErrorMsg = ErrorMsg + "Mailer: SMTP connection error (" + ex.Message + ")";

                if (ex.InnerException != null && ex.InnerException.Message != null)
                {
                    ErrorMsg = ErrorMsg + " (" + ex.InnerException.Message + ")";
                }

                SimpleTrace.Error(ErrorMsg);
            }

            // Both failure cases raise OnSmtpError; only the exception case is also traced.
            if (!String.IsNullOrEmpty(ErrorMsg))
            {
                OnSmtpError?.Invoke(new MailerInfoEventArgs() { message = ErrorMsg });
            }

            return bRes;
        }

        private void SendCompletedCallback(object sender, AsyncCompletedEventArgs e)
        {
            _Client.Dispose();
            _Client = null;
        }
        #endregion

    }
}
