// Stand-in for OpenPop.NET: Message and MessagePart, a MIME message parser (RFC 2045-2049): headers, multipart
// bodies split at their boundaries, base64 and quoted-printable bodies, text in its charset, attachments, nested
// messages; plus ToMailMessage for System.Net.Mail.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;
using OpenPop.Mime.Header;

namespace OpenPop.Mime
{
    public class Message
    {
        public Message(byte[] rawMessageContent) : this(rawMessageContent, true) { }

        public Message(byte[] rawMessageContent, bool parseBody)
        {
            RawMessage = rawMessageContent ?? new byte[0];
            int bodyStart;
            System.Collections.Specialized.NameValueCollection headers = MessagePart.SplitHeaders(RawMessage, out bodyStart);
            Headers = new MessageHeader(headers);
            if (parseBody) MessagePart = new MessagePart(RawMessage, Headers);
        }

        public MessageHeader Headers { get; private set; }
        /// <summary>The body; null when the message was read without its body.</summary>
        public MessagePart MessagePart { get; private set; }
        public byte[] RawMessage { get; private set; }

        public MessagePart FindFirstPlainTextVersion() { return FindFirstMessagePartWithMediaType("text/plain"); }

        public MessagePart FindFirstHtmlVersion() { return FindFirstMessagePartWithMediaType("text/html"); }

        public List<MessagePart> FindAllAttachments() { return All().Where(p => p.IsAttachment).ToList(); }

        public MessagePart FindFirstMessagePartWithMediaType(string mediaType)
        {
            return All().FirstOrDefault(p => !p.IsMultiPart && string.Equals(p.ContentType.MediaType, mediaType, StringComparison.OrdinalIgnoreCase) && !p.IsAttachment);
        }

        private IEnumerable<MessagePart> All()
        {
            if (MessagePart == null) return Enumerable.Empty<MessagePart>();
            return MessagePart.Flatten();
        }

        public void Save(FileInfo file) { File.WriteAllBytes(file.FullName, RawMessage); }

        public void Save(Stream messageStream) { messageStream.Write(RawMessage, 0, RawMessage.Length); }

        public static Message Load(FileInfo file) { return new Message(File.ReadAllBytes(file.FullName)); }

        public static Message Load(Stream messageStream)
        {
            using (var m = new MemoryStream()) { messageStream.CopyTo(m); return new Message(m.ToArray()); }
        }

        /// <summary>The message as a System.Net.Mail message: addresses, subject, text and HTML bodies, attachments.</summary>
        public MailMessage ToMailMessage()
        {
            var mail = new MailMessage();
            mail.Subject = Headers.Subject ?? "";
            if (Headers.From != null && Headers.From.HasValidMailAddress) mail.From = Headers.From.MailAddress;
            if (Headers.ReplyTo != null && Headers.ReplyTo.HasValidMailAddress) mail.ReplyToList.Add(Headers.ReplyTo.MailAddress);
            if (Headers.Sender != null && Headers.Sender.HasValidMailAddress) mail.Sender = Headers.Sender.MailAddress;
            foreach (RfcMailAddress a in Headers.To) if (a.HasValidMailAddress) mail.To.Add(a.MailAddress);
            foreach (RfcMailAddress a in Headers.Cc) if (a.HasValidMailAddress) mail.CC.Add(a.MailAddress);
            foreach (RfcMailAddress a in Headers.Bcc) if (a.HasValidMailAddress) mail.Bcc.Add(a.MailAddress);
            MessagePart preferred = FindFirstPlainTextVersion() ?? FindFirstHtmlVersion();
            if (preferred != null)
            {
                mail.Body = preferred.GetBodyAsText();
                mail.IsBodyHtml = preferred.ContentType.MediaType.Equals("text/html", StringComparison.OrdinalIgnoreCase);
                if (preferred.BodyEncoding != null) mail.BodyEncoding = preferred.BodyEncoding;
            }
            MessagePart html = FindFirstHtmlVersion();
            if (html != null && html != preferred)
                mail.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(html.GetBodyAsText(), html.BodyEncoding, "text/html"));
            foreach (MessagePart attachment in FindAllAttachments())
            {
                var a = new Attachment(new MemoryStream(attachment.Body), attachment.ContentType);
                if (!string.IsNullOrEmpty(attachment.FileName)) a.Name = attachment.FileName;
                if (!string.IsNullOrEmpty(attachment.ContentId)) a.ContentId = attachment.ContentId;
                mail.Attachments.Add(a);
            }
            return mail;
        }
    }

    public class MessagePart
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");

        internal MessagePart(byte[] raw, MessageHeader headers)
        {
            int bodyStart;
            SplitHeaders(raw, out bodyStart);
            Init(headers, Sub(raw, bodyStart, raw.Length - bodyStart));
        }

        private MessagePart(byte[] rawPart)
        {
            int bodyStart;
            var headers = new MessageHeader(SplitHeaders(rawPart, out bodyStart));
            Init(headers, Sub(rawPart, bodyStart, rawPart.Length - bodyStart));
        }

        public ContentType ContentType { get; private set; }
        public string ContentDescription { get; private set; }
        public ContentTransferEncoding ContentTransferEncoding { get; private set; }
        public string ContentId { get; private set; }
        public ContentDisposition ContentDisposition { get; private set; }
        /// <summary>The encoding of the text (from the charset); null for non-text parts.</summary>
        public Encoding BodyEncoding { get; private set; }
        /// <summary>The decoded body; null for multipart parts.</summary>
        public byte[] Body { get; private set; }
        public List<MessagePart> MessageParts { get; private set; }
        public bool IsMultiPart { get { return ContentType.MediaType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase); } }
        public bool IsText
        {
            get
            {
                string type = ContentType.MediaType.ToLowerInvariant();
                return type.StartsWith("text/") || type == "message/rfc822";
            }
        }
        public bool IsAttachment
        {
            get
            {
                bool text = ContentType.MediaType.StartsWith("text/", StringComparison.OrdinalIgnoreCase);
                bool attachmentDisposition = ContentDisposition != null && !ContentDisposition.Inline;
                return !IsMultiPart && ((!text && !ContentType.MediaType.Equals("message/rfc822", StringComparison.OrdinalIgnoreCase)) || attachmentDisposition || text && !string.IsNullOrEmpty(ContentType.Name));
            }
        }
        public string FileName { get; private set; }

        private void Init(MessageHeader headers, byte[] body)
        {
            ContentType = headers.ContentType;
            ContentDescription = headers.ContentDescription;
            ContentTransferEncoding = headers.ContentTransferEncoding;
            ContentId = headers.ContentId;
            ContentDisposition = headers.ContentDisposition;
            FileName = ContentDisposition != null && !string.IsNullOrEmpty(ContentDisposition.FileName) ? EncodedWord.Decode(ContentDisposition.FileName)
                : !string.IsNullOrEmpty(ContentType.Name) ? EncodedWord.Decode(ContentType.Name) : "(no name)";
            if (IsMultiPart)
            {
                MessageParts = SplitMultipart(body, ContentType.Boundary).Select(p => new MessagePart(p)).ToList();
                return;
            }
            MessageParts = new List<MessagePart>();
            Body = DecodeBody(body, ContentTransferEncoding);
            if (ContentType.MediaType.StartsWith("text/", StringComparison.OrdinalIgnoreCase) || ContentType.MediaType.Equals("message/rfc822", StringComparison.OrdinalIgnoreCase))
                BodyEncoding = EncodedWord.GetEncoding(string.IsNullOrEmpty(ContentType.CharSet) ? "us-ascii" : ContentType.CharSet);
        }

        internal IEnumerable<MessagePart> Flatten()
        {
            yield return this;
            foreach (MessagePart part in MessageParts)
                foreach (MessagePart inner in part.Flatten()) yield return inner;
        }

        public string GetBodyAsText()
        {
            if (Body == null) return "";
            return (BodyEncoding ?? Encoding.ASCII).GetString(Body);
        }

        public void Save(FileInfo file) { File.WriteAllBytes(file.FullName, Body ?? new byte[0]); }

        public void Save(Stream messageStream) { if (Body != null) messageStream.Write(Body, 0, Body.Length); }

        // ---- parsing ----

        internal static System.Collections.Specialized.NameValueCollection SplitHeaders(byte[] raw, out int bodyStart)
        {
            int end = raw.Length;
            bodyStart = raw.Length;
            for (int i = 0; i < raw.Length; i++)
            {
                if (raw[i] != '\n') continue;
                if (i + 1 < raw.Length && raw[i + 1] == '\n') { end = i; bodyStart = i + 2; break; }
                if (i + 2 < raw.Length && raw[i + 1] == '\r' && raw[i + 2] == '\n') { end = i; bodyStart = i + 3; break; }
            }
            if (raw.Length > 0 && (raw[0] == '\n' || raw.Length > 1 && raw[0] == '\r' && raw[1] == '\n'))
            {
                end = 0;
                bodyStart = raw[0] == '\n' ? 1 : 2;
            }
            return HeaderTools.ParseHeaders(Latin1ToText(raw, 0, end));
        }

        /// <summary>Header bytes as text: UTF-8 when valid (RFC 6532), otherwise Latin-1.</summary>
        private static string Latin1ToText(byte[] raw, int offset, int count)
        {
            try { return new UTF8Encoding(false, true).GetString(raw, offset, count); }
            catch (ArgumentException) { return Latin1.GetString(raw, offset, count); }
        }

        private static byte[] Sub(byte[] raw, int offset, int count)
        {
            var result = new byte[Math.Max(0, count)];
            if (count > 0) Array.Copy(raw, offset, result, 0, count);
            return result;
        }

        private static List<byte[]> SplitMultipart(byte[] body, string boundary)
        {
            var parts = new List<byte[]>();
            if (string.IsNullOrEmpty(boundary)) return parts;
            byte[] delimiter = Latin1.GetBytes("--" + boundary);
            int partStart = -1;
            int lineStart = 0;
            while (lineStart < body.Length)
            {
                int lineEnd = Array.IndexOf(body, (byte)'\n', lineStart);
                int next = lineEnd < 0 ? body.Length : lineEnd + 1;
                if (StartsWith(body, lineStart, delimiter))
                {
                    bool close = lineStart + delimiter.Length + 1 < body.Length && body[lineStart + delimiter.Length] == '-' && body[lineStart + delimiter.Length + 1] == '-';
                    if (partStart >= 0)
                    {
                        int partEnd = lineStart;
                        // the line break before the delimiter belongs to the delimiter
                        if (partEnd > partStart && body[partEnd - 1] == '\n') partEnd--;
                        if (partEnd > partStart && body[partEnd - 1] == '\r') partEnd--;
                        parts.Add(Sub(body, partStart, partEnd - partStart));
                    }
                    if (close) return parts;
                    partStart = next;
                }
                lineStart = next;
            }
            if (partStart >= 0 && partStart < body.Length) parts.Add(Sub(body, partStart, body.Length - partStart));
            return parts;
        }

        private static bool StartsWith(byte[] data, int offset, byte[] prefix)
        {
            if (offset + prefix.Length > data.Length) return false;
            for (int i = 0; i < prefix.Length; i++) if (data[offset + i] != prefix[i]) return false;
            return true;
        }

        private static byte[] DecodeBody(byte[] body, ContentTransferEncoding encoding)
        {
            switch (encoding)
            {
                case ContentTransferEncoding.Base64:
                    var clean = new StringBuilder(body.Length);
                    foreach (byte b in body)
                        if (b >= 'A' && b <= 'Z' || b >= 'a' && b <= 'z' || b >= '0' && b <= '9' || b == '+' || b == '/') clean.Append((char)b);
                    while (clean.Length % 4 != 0) clean.Append('=');
                    try { return Convert.FromBase64String(clean.ToString()); }
                    catch (FormatException) { return body; }
                case ContentTransferEncoding.QuotedPrintable:
                    return QuotedPrintable.Decode(Latin1.GetString(body), false);
                default:
                    return body;
            }
        }
    }
}
