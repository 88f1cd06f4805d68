/*
 * Sends one MIME mail through an SMTP client from the AegisImplicitMail library and reports each
 * step as text through the OnInfo event. SendMail first has PrepareSmtpConnection copy host, port,
 * credentials and SSL mode from the SmtpSettings onto a fresh MimeMailer, then starts an
 * asynchronous send. It blocks by polling the volatile _sendingFinished flag, which OnSendCallback
 * sets on completion. The callback turns the SMTP reply code carried in the user state into a
 * readable message. Attachment files can be deleted afterwards whether or not the send worked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Threading;
using AegisImplicitMail;
using Sydefen.Definitions.Mailer;

namespace Sydefen.Utils.EMailTools
{
    public class InfoEventArgs : EventArgs
    {
        /// <summary>
        /// SMTP reply code parsed by OnSendCallback, or -1 when none was found; other messages
        /// leave it at 0.
        /// </summary>
        public int code;
        public string message;
    }
    public class AegisClient : IDisposable
    {
        public event InfoDelegate OnInfo;
        private SmtpSettings _Settings;
        /// <summary>
        /// Volatile because OnSendCallback sets it on the library's completion thread while
        /// SendMail polls it on the calling thread.
        /// </summary>
        private volatile bool _sendingFinished = true;
        /// <summary>
        /// Seconds; SendMail multiplies it by 1000 for the client.
        /// </summary>
        private int _Timeout;
        public AegisClient(SmtpSettings settings, int timeout)
        {
            _Settings = settings;
            _Timeout = timeout;
        }

        public void Dispose()
        {
        }
        /// <summary>
        /// Returns true whenever a server name is set, even if authentication is requested without
        /// user or password; then only a warning is raised and no credentials are attached. SSL
        /// mode and Base64 authentication are set only on the authenticated path. Any exception
        /// yields false. At most one OnInfo message is raised, after all checks.
        /// </summary>
        private bool PrepareSmtpConnection(MimeMailer client)
        {
            bool rv = false;
            string info = "";
            try
            {
                if (string.IsNullOrEmpty(_Settings.ServerName) == false)
                {
                    client.Host = _Settings.ServerName;
                    client.Port = _Settings.Port;
                    if (_Settings.SmtpAuth)
                    {
                        if ((string.IsNullOrEmpty(_Settings.UserName) == false) && (string.IsNullOrEmpty(_Settings.UserPassword) == false))
                        {
                            var send_credential = new NetworkCredential(_Settings.UserName, _Settings.UserPassword);
                            if (_Settings.UseTlsOrSsl)
                            {
                                client.SslType = SslMode.Auto;
                            }
                            else
                            {
                                client.SslType = SslMode.None;
                            }
                            client.Credentials = send_credential;
                            client.AuthenticationMode = AuthenticationType.Base64;
                        }
                        else
                        {
                            info = "Mailer: SMTP warning - Authentication selected, but no user or password defined.";
                        }
                    }
                    rv = true;
                }
                else
                {
                    info = "Mailer: SMTP error - Server name is empty";
                }
            }
            catch (Exception e)
            {
                info = info + "Mailer: SMTP connection error (" + e.Message + ")";
                if ((e.InnerException != null) && (e.InnerException.Message != null))
                {
                    info = info + " (" + e.InnerException.Message + ")";
                }
            }
            if (!String.IsNullOrEmpty(info))
            {
                OnInfo?.Invoke(new InfoEventArgs() { message = info });
            }
            return rv;
        }
        /// <summary>
        /// Synchronous from the caller's view: it returns only after the callback fires or 60 s
        /// pass. The flag is reset first so a finished earlier send cannot end this wait at once.
        /// </summary>
        public void SendMail(MimeMailMessage mail, List<string> attachments)
        {
            _sendingFinished = false;
            using (MimeMailer client = new MimeMailer())
            {
                
                try
                {
                    if (PrepareSmtpConnection(client))
                    {
                        client.Timeout = _Timeout * 1000;// SendMail callback immer nach Timeout
                        
                        client.Send(mail, OnSendCallback);
                        OnInfo?.Invoke(new InfoEventArgs() { message = "Mail sending initiated." });
                        // The wait is fixed at 60 s regardless of _Timeout, checked every 100 ms;
                        // on timeout the loop breaks and the client is disposed by the using
                        // block.
                        int start = Environment.TickCount;
                        while (_sendingFinished == false)
                        {
                            if (TimeFunctions.IsTimeoutEllapsed(start, 60000))
                            {
                                OnInfo?.Invoke(new InfoEventArgs() { message = "Timeout sending mail." });
                                break;
                            }
                            else
                            {
                                Thread.Sleep(100);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    OnInfo?.Invoke(new InfoEventArgs() { message = "Error sending mail: " + e.Message });
                }
            }
            // Runs after the using block whatever the send outcome. attachments must not be null
            // when the setting is on, and each file's delete failure is reported without stopping
            // the rest.
            if (_Settings.DeleteAttachmentAfterSend)
            {
                foreach (string attachment in attachments)
                {
                    try
                    {
                        if (File.Exists(attachment))
                        {
                            File.Delete(attachment);
                        }
                    }
                    catch (Exception e)
                    {
                        OnInfo?.Invoke(new InfoEventArgs() { message = "Error deleting file " + attachment + ": " + e.Message });
                    }
                }
            }
        }
        private void OnSendCallback(object sender, AsyncCompletedEventArgs e)
        {
            _sendingFinished = true;
            string msg = "";
            int cd = -1;
            var us = e.UserState;
            // A string user state of the form "code$%&text" is split, e.g. "250$%&OK" gives idx 3,
            // cd 250 and us "OK". A separator at index 0 or a non-numeric prefix leaves cd at -1
            // and the whole string as us.
            if (e.UserState != null && e.UserState.GetType() == typeof(string))
            {
                string userState = (string)e.UserState;
                int idx = userState.IndexOf("$%&");
                if (idx > 0)
                {
                    if(int.TryParse(userState.Substring(0, idx), out cd))
                    {
                        us = userState.Substring(idx+3, userState.Length - (idx + 3));
                    }
                }
            }
            if (!String.IsNullOrEmpty(e.Error?.Message))
            {
                msg = string.Format("Error sending message: canceled={0} / error={1} / userState={2}", e.Cancelled, e.Error, us);
            }
            else
            {
                if (cd != -1)
                {
                    // Classes follow the SMTP reply digit: 2xx completion, 3xx intermediate, 4xx
                    // transient and 5xx permanent failure; so cd 250 gives "Sucessfully sent ...:
                    // code=250 / userState=OK", and codes outside 200–599 are reported as invalid.
                    if ((cd >= 200) && (cd < 600))
                    {
                        if (cd < 300) { msg = "Sucessfully sent (Positive Completion Reply)"; }
                        else if (cd < 400) { msg = "Sucessfully initiated (Positive Intermediate Reply)"; }
                        else if (cd < 500) { msg = "Temporary error sending mail (Transient Negative Completion Reply)"; }
                        else if (cd < 600) { msg = "Permanent error sending mail (Permanent Negative Completion Reply)"; }
                        msg += string.Format(": code={0} / userState={1}", cd, us);
                    }
                    else
                    {
                        msg = string.Format("\"Error sending message (invalid code): code={0} / userState={1}", cd, us);
                    }
                }
                else
                {
                    msg = string.Format("Sucessfully sent (no code found): userState={0}", us);
                }

            }
            OnInfo?.Invoke(new InfoEventArgs() { message= msg, code = cd });
        }
    }
}
