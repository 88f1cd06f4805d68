using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using OpenPop.Mime;
using Sydefen.Definitions;

namespace Sydefen.Utils.EMailTools
{
    /// <summary>
    /// Helpers of the POP3 side: fetched mails as the XML the mail components read, and the file
    /// of the mails already seen.
    /// </summary>
    public static class MailTools
    {
        /// <summary>
        /// A "mails" element with one "mail" element a message: From, To, Subject, Date, Body (the
        /// plain text version, else the HTML one) and Attachments, one "File" element with the
        /// name of each attachment, which is stored in the attachment folder (created when
        /// missing; no folder: attachments are not stored).
        /// </summary>
        public static string ConvertMailsToXml(List<Message> messages, string attachmentStorage)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement mails = doc.CreateElement("mails");
            doc.AppendChild(mails);
            foreach (Message message in messages)
            {
                XmlElement mail = doc.CreateElement("mail");
                mails.AppendChild(mail);
                AddText(mail, "From", message.Headers.From?.ToString());
                List<string> to = new List<string>();
                message.Headers.To?.ForEach(a => to.Add(a.ToString()));
                AddText(mail, "To", string.Join(";", to));
                AddText(mail, "Subject", message.Headers.Subject);
                AddText(mail, "Date", DateTimeHelper.getCultureFixedString(message.Headers.DateSent));
                MessagePart body = message.FindFirstPlainTextVersion() ?? message.FindFirstHtmlVersion();
                AddText(mail, "Body", body?.GetBodyAsText());
                XmlElement attachments = doc.CreateElement("Attachments");
                mail.AppendChild(attachments);
                foreach (MessagePart attachment in message.FindAllAttachments())
                {
                    string name = Path.GetFileName(attachment.FileName ?? "attachment");
                    if (!string.IsNullOrEmpty(attachmentStorage))
                    {
                        Directory.CreateDirectory(attachmentStorage);
                        attachment.Save(new FileInfo(Path.Combine(attachmentStorage, name)));
                    }
                    AddText(attachments, "File", name);
                }
            }
            return doc.OuterXml;
        }

        private static void AddText(XmlElement parent, string name, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = text ?? string.Empty;
            parent.AppendChild(element);
        }

        /// <summary>
        /// The seen mails kept in a file, one line each: UID, tab, the date sent in the culture
        /// fixed form. A missing file gives an empty set.
        /// </summary>
        public static Dictionary<string, DateTime> LoadSeenUids(string file)
        {
            Dictionary<string, DateTime> uids = new Dictionary<string, DateTime>();
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0)
                    {
                        uids[line.Substring(0, tab)] = DateTimeHelper.parseCultureFixedDateTimeString(line.Substring(tab + 1));
                    }
                }
            }
            return uids;
        }

        public static void SaveSeenUids(Dictionary<string, DateTime> uids, string file)
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, DateTime> uid in uids)
            {
                lines.Add(uid.Key + "\t" + DateTimeHelper.getCultureFixedString(uid.Value));
            }
            File.WriteAllLines(file, lines);
        }
    }
}
