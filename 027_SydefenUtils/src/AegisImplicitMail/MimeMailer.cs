using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AegisImplicitMail
{
    /// <summary>
    /// Sends a mail over SMTP on a thread of its own: with SSL from the first byte (implicit, as
    /// port 465 wants it), after STARTTLS, or plain (SslType: Ssl, Tls, Auto = implicit on port 465,
    /// else STARTTLS when the server offers it, None). Logs in with AUTH LOGIN (Base64) or AUTH
    /// PLAIN when credentials are set. The callback gets the server's last reply as user state,
    /// "code$%&text", and the error when the dialogue failed.
    /// </summary>
    public class MimeMailer : IMailer, IDisposable
    {
        #region private data
        private TcpClient _Client;
        private Stream _Stream;
        private string _LastReplyText = string.Empty;
        private int _LastReplyCode;
        #endregion

        #region properties
        public string Host { get; set; }

        public int Port { get; set; } = 465;

        public SslMode SslType { get; set; } = SslMode.Auto;

        public AuthenticationType AuthenticationMode { get; set; } = AuthenticationType.Base64;

        public NetworkCredential Credentials { get; set; }

        /// <summary>
        /// Connect and reply timeout in milliseconds.
        /// </summary>
        public int Timeout { get; set; } = 100000;
        #endregion

        #region IMailer
        public AbstractMailMessage GenerateMail(IMailAddress sender, List<IMailAddress> toAddresses, List<IMailAddress> ccAddresses, List<IMailAddress> bccAddresses, List<string> attachmentsList, string subject, string body)
        {
            MimeMailMessage mail = new MimeMailMessage();
            mail.From = new MailAddress(sender.Address, sender.DisplayName);
            toAddresses?.ForEach(a => mail.To.Add(new MailAddress(a.Address, a.DisplayName)));
            ccAddresses?.ForEach(a => mail.CC.Add(new MailAddress(a.Address, a.DisplayName)));
            bccAddresses?.ForEach(a => mail.Bcc.Add(new MailAddress(a.Address, a.DisplayName)));
            attachmentsList?.ForEach(f => mail.Attachments.Add(new MimeAttachment(f)));
            mail.Subject = subject;
            mail.Body = body;
            return mail;
        }

        /// <summary>
        /// Returns at once; onSendCallBack is called when the mail is handed over or the dialogue
        /// failed.
        /// </summary>
        public void Send(AbstractMailMessage message, SendCompletedEventHandler onSendCallBack)
        {
            Thread sender = new Thread(() =>
            {
                Exception error = null;
                try
                {
                    SendNow(message);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    Close();
                }
                onSendCallBack?.Invoke(this, new AsyncCompletedEventArgs(error, false, _LastReplyCode + "$%&" + _LastReplyText));
            });
            sender.IsBackground = true;
            sender.Start();
        }
        #endregion

        public void Dispose()
        {
            Close();
        }

        #region SMTP dialogue
        private void SendNow(AbstractMailMessage message)
        {
            _Client = new TcpClient();
            IAsyncResult connecting = _Client.BeginConnect(Host, Port, null, null);
            if (!connecting.AsyncWaitHandle.WaitOne(Timeout))
            {
                throw new SmtpException(SmtpStatusCode.ServiceNotAvailable, "Connection to " + Host + ":" + Port + " timed out");
            }
            _Client.EndConnect(connecting);
            _Client.ReceiveTimeout = Timeout;
            _Client.SendTimeout = Timeout;
            _Stream = _Client.GetStream();

            bool implicitSsl = SslType == SslMode.Ssl || (SslType == SslMode.Auto && Port == 465);
            if (implicitSsl)
            {
                StartSsl();
            }
            Expect(220);
            string[] extensions = Hello();
            if (!implicitSsl && SslType != SslMode.None)
            {
                bool offered = Array.Exists(extensions, e => e.StartsWith("STARTTLS", StringComparison.OrdinalIgnoreCase));
                if (offered || SslType == SslMode.Tls)
                {
                    Command("STARTTLS", 220);
                    StartSsl();
                    extensions = Hello();
                }
            }
            if (Credentials != null && AuthenticationMode != AuthenticationType.UseDefaultCredentials)
            {
                if (AuthenticationMode == AuthenticationType.PlainText)
                {
                    Command("AUTH PLAIN " + Base64("\0" + Credentials.UserName + "\0" + Credentials.Password), 235);
                }
                else
                {
                    Command("AUTH LOGIN", 334);
                    Command(Base64(Credentials.UserName), 334);
                    Command(Base64(Credentials.Password), 235);
                }
            }
            Command("MAIL FROM:<" + message.From.Address + ">", 250);
            foreach (MailAddress to in AllRecipients(message))
            {
                Command("RCPT TO:<" + to.Address + ">", 250, 251);
            }
            Command("DATA", 354);
            Write(MimeText(message) + "\r\n.");
            Expect(250);
            int code = _LastReplyCode;
            string text = _LastReplyText;
            try
            {
                Command("QUIT", 221);
            }
            catch (Exception)
            {
                // The mail is handed over; a server that drops the line at QUIT changes nothing.
            }
            _LastReplyCode = code;
            _LastReplyText = text;
        }

        private static IEnumerable<MailAddress> AllRecipients(AbstractMailMessage message)
        {
            foreach (MailAddress a in message.To) yield return a;
            foreach (MailAddress a in message.CC) yield return a;
            foreach (MailAddress a in message.Bcc) yield return a;
        }

        private string[] Hello()
        {
            Command("EHLO " + Dns.GetHostName(), 250);
            return _LastReplyText.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        private void StartSsl()
        {
            SslStream ssl = new SslStream(_Stream, false);
            ssl.AuthenticateAsClient(Host);
            _Stream = ssl;
        }

        private void Command(string line, params int[] expected)
        {
            Write(line);
            Expect(expected);
        }

        private void Write(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text + "\r\n");
            _Stream.Write(bytes, 0, bytes.Length);
            _Stream.Flush();
        }

        /// <summary>
        /// Reads a reply (all lines of a multi-line one) and throws an SmtpException when its code
        /// is none of the expected ones.
        /// </summary>
        private void Expect(params int[] expected)
        {
            StringBuilder text = new StringBuilder();
            string line;
            do
            {
                line = ReadLine();
                if (line == null || line.Length < 3)
                {
                    throw new SmtpException(SmtpStatusCode.ServiceNotAvailable, "Connection closed by the server");
                }
                if (text.Length > 0)
                {
                    text.Append("\r\n");
                }
                text.Append(line.Length > 4 ? line.Substring(4) : string.Empty);
            }
            while (line.Length > 3 && line[3] == '-');
            _LastReplyCode = int.Parse(line.Substring(0, 3));
            _LastReplyText = text.ToString();
            if (Array.IndexOf(expected, _LastReplyCode) < 0)
            {
                throw new SmtpException((SmtpStatusCode)_LastReplyCode, _LastReplyCode + " " + _LastReplyText);
            }
        }

        private string ReadLine()
        {
            List<byte> bytes = new List<byte>();
            int b;
            while ((b = _Stream.ReadByte()) >= 0)
            {
                if (b == '\n')
                {
                    break;
                }
                if (b != '\r')
                {
                    bytes.Add((byte)b);
                }
            }
            return b < 0 && bytes.Count == 0 ? null : Encoding.UTF8.GetString(bytes.ToArray());
        }

        private void Close()
        {
            _Stream?.Dispose();
            _Client?.Close();
            _Stream = null;
            _Client = null;
        }
        #endregion

        #region MIME text
        /// <summary>
        /// The message as sent after DATA: headers (texts as encoded words), the body as base64
        /// text in the body encoding, each attachment as a base64 part of a multipart/mixed
        /// message; lines starting with a dot are doubled.
        /// </summary>
        private static string MimeText(AbstractMailMessage message)
        {
            Encoding headerEncoding = message.HeadersEncoding ?? Encoding.UTF8;
            Encoding bodyEncoding = message.BodyEncoding ?? Encoding.UTF8;
            StringBuilder mime = new StringBuilder();
            mime.Append("From: ").Append(AddressText(message.From, headerEncoding)).Append("\r\n");
            if (message.To.Count > 0)
            {
                mime.Append("To: ").Append(AddressList(message.To, headerEncoding)).Append("\r\n");
            }
            if (message.CC.Count > 0)
            {
                mime.Append("Cc: ").Append(AddressList(message.CC, headerEncoding)).Append("\r\n");
            }
            mime.Append("Subject: ").Append(EncodedWord(message.Subject ?? string.Empty, message.SubjectEncoding ?? headerEncoding)).Append("\r\n");
            mime.Append("Date: ").Append(DateTime.Now.ToString("ddd, dd MMM yyyy HH:mm:ss ", System.Globalization.CultureInfo.InvariantCulture))
                .Append(DateTime.Now.ToString("zzz", System.Globalization.CultureInfo.InvariantCulture).Replace(":", string.Empty)).Append("\r\n");
            mime.Append("Message-ID: <").Append(Guid.NewGuid().ToString("N")).Append("@").Append(message.From.Host).Append(">\r\n");
            mime.Append("MIME-Version: 1.0\r\n");
            string bodyType = (message.IsBodyHtml ? "text/html" : "text/plain") + "; charset=" + bodyEncoding.WebName;
            string body = Base64Lines((message.Body ?? string.Empty), bodyEncoding);
            if (message.Attachments.Count == 0)
            {
                mime.Append("Content-Type: ").Append(bodyType).Append("\r\n");
                mime.Append("Content-Transfer-Encoding: base64\r\n\r\n").Append(body);
            }
            else
            {
                string boundary = "=_" + Guid.NewGuid().ToString("N");
                mime.Append("Content-Type: multipart/mixed; boundary=\"").Append(boundary).Append("\"\r\n\r\n");
                mime.Append("--").Append(boundary).Append("\r\n");
                mime.Append("Content-Type: ").Append(bodyType).Append("\r\n");
                mime.Append("Content-Transfer-Encoding: base64\r\n\r\n").Append(body).Append("\r\n");
                foreach (Attachment attachment in message.Attachments)
                {
                    string name = attachment.Name ?? "attachment";
                    mime.Append("--").Append(boundary).Append("\r\n");
                    mime.Append("Content-Type: ").Append(attachment.ContentType.MediaType).Append("; name=\"").Append(name).Append("\"\r\n");
                    mime.Append("Content-Transfer-Encoding: base64\r\n");
                    mime.Append("Content-Disposition: attachment; filename=\"").Append(name).Append("\"\r\n\r\n");
                    using (MemoryStream content = new MemoryStream())
                    {
                        attachment.ContentStream.Position = 0;
                        attachment.ContentStream.CopyTo(content);
                        mime.Append(Base64Lines(content.ToArray())).Append("\r\n");
                    }
                }
                mime.Append("--").Append(boundary).Append("--");
            }
            return mime.ToString().Replace("\r\n.", "\r\n..");
        }

        private static string AddressList(MailAddressCollection addresses, Encoding encoding)
        {
            List<string> texts = new List<string>();
            foreach (MailAddress a in addresses)
            {
                texts.Add(AddressText(a, encoding));
            }
            return string.Join(", ", texts);
        }

        private static string AddressText(MailAddress address, Encoding encoding)
        {
            return string.IsNullOrEmpty(address.DisplayName)
                ? "<" + address.Address + ">"
                : EncodedWord(address.DisplayName, encoding) + " <" + address.Address + ">";
        }

        /// <summary>
        /// Plain ASCII text stays as it is; other text becomes an RFC 2047 base64 encoded word.
        /// </summary>
        private static string EncodedWord(string text, Encoding encoding)
        {
            foreach (char c in text)
            {
                if (c > 126 || c < 32)
                {
                    return "=?" + encoding.WebName + "?B?" + Convert.ToBase64String(encoding.GetBytes(text)) + "?=";
                }
            }
            return text;
        }

        private static string Base64Lines(string text, Encoding encoding)
        {
            return Base64Lines(encoding.GetBytes(text));
        }

        private static string Base64Lines(byte[] bytes)
        {
            return Convert.ToBase64String(bytes, Base64FormattingOptions.InsertLineBreaks);
        }

        private static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
        #endregion
    }
}
