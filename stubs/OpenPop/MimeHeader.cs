// Stand-in for OpenPop.NET: MIME headers. Header parsing (unfolding, RFC 2047 encoded words, RFC 2231 parameters),
// RFC 5322 addresses and dates, and the header objects of a message and of its parts.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;
using System.Text.RegularExpressions;

namespace OpenPop.Mime.Header
{
    public enum ContentTransferEncoding { SevenBit, EightBit, QuotedPrintable, Base64, Binary }

    public enum MailPriority { Low, Normal, High }

    /// <summary>An address of a header (From, To, ...): display name and mail address.</summary>
    public class RfcMailAddress
    {
        private RfcMailAddress(string address, string displayName, string raw)
        {
            Address = address ?? "";
            DisplayName = displayName ?? "";
            Raw = raw;
            if (Address.Length > 0)
            {
                try { MailAddress = new MailAddress(Address, DisplayName); } catch (FormatException) { }
            }
        }

        public string Address { get; private set; }
        public string DisplayName { get; private set; }
        public string Raw { get; private set; }
        public MailAddress MailAddress { get; private set; }
        public bool HasValidMailAddress { get { return MailAddress != null; } }

        public override string ToString()
        {
            if (!HasValidMailAddress) return Raw;
            return DisplayName.Length > 0 ? "\"" + DisplayName + "\" <" + Address + ">" : Address;
        }

        internal static RfcMailAddress ParseMailAddress(string input)
        {
            string raw = (input ?? "").Trim();
            string decoded = EncodedWord.Decode(raw);
            int lt = decoded.LastIndexOf('<'), gt = decoded.LastIndexOf('>');
            if (lt >= 0 && gt > lt)
            {
                string name = decoded.Substring(0, lt).Trim().Trim('"').Trim();
                return new RfcMailAddress(decoded.Substring(lt + 1, gt - lt - 1).Trim(), name, raw);
            }
            Match comment = Regex.Match(decoded, @"^\s*(\S+@\S+)\s*\((.*)\)\s*$");
            if (comment.Success) return new RfcMailAddress(comment.Groups[1].Value, comment.Groups[2].Value, raw);
            return decoded.Contains("@") ? new RfcMailAddress(decoded, "", raw) : new RfcMailAddress("", decoded, raw);
        }

        internal static List<RfcMailAddress> ParseMailAddresses(string input)
        {
            var list = new List<RfcMailAddress>();
            foreach (string part in HeaderTools.SplitOutside(input ?? "", ','))
                if (part.Trim().Length > 0) list.Add(ParseMailAddress(part));
            return list;
        }
    }

    /// <summary>Headers of a message: the well-known ones as properties, the rest in UnknownHeaders.</summary>
    public sealed class MessageHeader
    {
        internal MessageHeader(NameValueCollection headers)
        {
            To = new List<RfcMailAddress>();
            Cc = new List<RfcMailAddress>();
            Bcc = new List<RfcMailAddress>();
            Received = new List<string>();
            InReplyTo = new List<string>();
            References = new List<string>();
            Keywords = new List<string>();
            DispositionNotificationTo = new List<RfcMailAddress>();
            UnknownHeaders = new NameValueCollection();
            ContentType = new ContentType("text/plain; charset=us-ascii");
            ContentTransferEncoding = ContentTransferEncoding.SevenBit;
            Importance = MailPriority.Normal;
            DateSent = DateTime.MinValue;
            foreach (string name in headers.AllKeys)
                foreach (string value in headers.GetValues(name)) Set(name, value);
        }

        public NameValueCollection UnknownHeaders { get; private set; }
        public string ContentDescription { get; private set; }
        public List<RfcMailAddress> DispositionNotificationTo { get; private set; }
        public List<string> Keywords { get; private set; }
        public List<string> Received { get; private set; }
        public MailPriority Importance { get; private set; }
        public ContentTransferEncoding ContentTransferEncoding { get; private set; }
        public List<RfcMailAddress> Cc { get; private set; }
        public List<RfcMailAddress> Bcc { get; private set; }
        public List<RfcMailAddress> To { get; private set; }
        public RfcMailAddress From { get; private set; }
        public RfcMailAddress ReplyTo { get; private set; }
        public List<string> InReplyTo { get; private set; }
        public List<string> References { get; private set; }
        public RfcMailAddress Sender { get; private set; }
        public ContentType ContentType { get; private set; }
        public ContentDisposition ContentDisposition { get; private set; }
        /// <summary>The Date header as written.</summary>
        public string Date { get; private set; }
        /// <summary>The Date header in UTC; DateTime.MinValue when missing or not readable.</summary>
        public DateTime DateSent { get; private set; }
        /// <summary>The Message-ID without the angle brackets.</summary>
        public string MessageId { get; private set; }
        public string MimeVersion { get; private set; }
        public string ContentId { get; private set; }
        public string Subject { get; private set; }
        public RfcMailAddress ReturnPath { get; private set; }

        private void Set(string name, string value)
        {
            switch (name.ToUpperInvariant())
            {
                case "TO": To.AddRange(RfcMailAddress.ParseMailAddresses(value)); break;
                case "CC": Cc.AddRange(RfcMailAddress.ParseMailAddresses(value)); break;
                case "BCC": Bcc.AddRange(RfcMailAddress.ParseMailAddresses(value)); break;
                case "FROM": From = RfcMailAddress.ParseMailAddress(value); break;
                case "REPLY-TO": ReplyTo = RfcMailAddress.ParseMailAddress(value); break;
                case "SENDER": Sender = RfcMailAddress.ParseMailAddress(value); break;
                case "RETURN-PATH": ReturnPath = RfcMailAddress.ParseMailAddress(value); break;
                case "DISPOSITION-NOTIFICATION-TO": DispositionNotificationTo.AddRange(RfcMailAddress.ParseMailAddresses(value)); break;
                case "KEYWORDS":
                    foreach (string k in value.Split(',')) if (k.Trim().Length > 0) Keywords.Add(EncodedWord.Decode(k.Trim()));
                    break;
                case "RECEIVED": Received.Add(value.Trim()); break;
                case "IMPORTANCE":
                    string imp = value.Trim().ToLowerInvariant();
                    Importance = imp == "high" ? MailPriority.High : imp == "low" ? MailPriority.Low : MailPriority.Normal;
                    break;
                case "CONTENT-TRANSFER-ENCODING": ContentTransferEncoding = HeaderTools.ParseTransferEncoding(value); break;
                case "SUBJECT": Subject = EncodedWord.Decode(value.Trim()); break;
                case "DATE":
                    Date = value.Trim();
                    DateSent = HeaderTools.ParseDate(Date);
                    break;
                case "MESSAGE-ID": MessageId = HeaderTools.StripBrackets(value); break;
                case "IN-REPLY-TO": InReplyTo.AddRange(HeaderTools.MessageIds(value)); break;
                case "REFERENCES": References.AddRange(HeaderTools.MessageIds(value)); break;
                case "MIME-VERSION": MimeVersion = value.Trim(); break;
                case "CONTENT-ID": ContentId = HeaderTools.StripBrackets(value); break;
                case "CONTENT-DESCRIPTION": ContentDescription = EncodedWord.Decode(value.Trim()); break;
                case "CONTENT-TYPE": ContentType = HeaderTools.ParseContentType(value); break;
                case "CONTENT-DISPOSITION": ContentDisposition = HeaderTools.ParseContentDisposition(value); break;
                default: UnknownHeaders.Add(name, value.Trim()); break;
            }
        }
    }

    /// <summary>Header syntax: splitting the header block, parameters, dates.</summary>
    internal static class HeaderTools
    {
        /// <summary>Unfolds and splits a header block (text up to the first empty line).</summary>
        public static NameValueCollection ParseHeaders(string block)
        {
            var headers = new NameValueCollection();
            string name = null;
            var value = new StringBuilder();
            foreach (string line in block.Replace("\r\n", "\n").Split('\n'))
            {
                if (line.Length > 0 && (line[0] == ' ' || line[0] == '\t') && name != null)
                {
                    value.Append(line);
                    continue;
                }
                if (name != null) headers.Add(name, value.ToString());
                name = null;
                int colon = line.IndexOf(':');
                if (colon <= 0) continue;
                name = line.Substring(0, colon).Trim();
                value.Clear().Append(line.Substring(colon + 1));
            }
            if (name != null) headers.Add(name, value.ToString());
            return headers;
        }

        public static IEnumerable<string> SplitOutside(string text, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            bool quoted = false;
            int angle = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && quoted && i + 1 < text.Length) { current.Append(c).Append(text[++i]); continue; }
                if (c == '"') quoted = !quoted;
                else if (!quoted && c == '<') angle++;
                else if (!quoted && c == '>' && angle > 0) angle--;
                if (c == separator && !quoted && angle == 0) { parts.Add(current.ToString()); current.Clear(); continue; }
                current.Append(c);
            }
            parts.Add(current.ToString());
            return parts;
        }

        public static string StripBrackets(string value)
        {
            string v = value.Trim();
            if (v.StartsWith("<") && v.EndsWith(">")) v = v.Substring(1, v.Length - 2);
            return v;
        }

        public static IEnumerable<string> MessageIds(string value)
        {
            foreach (Match m in Regex.Matches(value, "<([^>]*)>")) yield return m.Groups[1].Value;
        }

        public static ContentTransferEncoding ParseTransferEncoding(string value)
        {
            switch (value.Trim().ToLowerInvariant())
            {
                case "8bit": return ContentTransferEncoding.EightBit;
                case "quoted-printable": return ContentTransferEncoding.QuotedPrintable;
                case "base64": return ContentTransferEncoding.Base64;
                case "binary": return ContentTransferEncoding.Binary;
                default: return ContentTransferEncoding.SevenBit;
            }
        }

        /// <summary>"type; a=b; c*=utf-8''x%20y; d*0=..; d*1=.." → value and decoded parameters.</summary>
        public static KeyValuePair<string, Dictionary<string, string>> ParseParameters(string header)
        {
            var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var continued = new SortedDictionary<string, SortedDictionary<int, string>>(StringComparer.OrdinalIgnoreCase);
            var charsets = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var parts = new List<string>(SplitOutside(header, ';'));
            string main = parts.Count > 0 ? parts[0].Trim() : "";
            for (int i = 1; i < parts.Count; i++)
            {
                string p = parts[i].Trim();
                int eq = p.IndexOf('=');
                if (eq <= 0) continue;
                string key = p.Substring(0, eq).Trim();
                string value = p.Substring(eq + 1).Trim();
                if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"') value = value.Substring(1, value.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\");
                Match m = Regex.Match(key, @"^(.+?)\*(?:(\d+)\*?)?$");
                if (m.Success)
                {
                    string baseName = m.Groups[1].Value;
                    bool encoded = key.EndsWith("*");
                    int index = m.Groups[2].Success ? int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
                    if (encoded && index == 0)
                    {
                        Match cs = Regex.Match(value, "^([^']*)'[^']*'(.*)$");
                        if (cs.Success) { charsets[baseName] = cs.Groups[1].Value; value = cs.Groups[2].Value; }
                    }
                    if (encoded) value = "\u0000" + value;   // percent-encoded, decoded below
                    SortedDictionary<int, string> pieces;
                    if (!continued.TryGetValue(baseName, out pieces)) continued[baseName] = pieces = new SortedDictionary<int, string>();
                    pieces[index] = value;
                    continue;
                }
                parameters[key] = EncodedWord.Decode(value);
            }
            foreach (KeyValuePair<string, SortedDictionary<int, string>> c in continued)
            {
                string charset;
                charsets.TryGetValue(c.Key, out charset);
                Encoding encoding = EncodedWord.GetEncoding(string.IsNullOrEmpty(charset) ? "us-ascii" : charset);
                var bytes = new List<byte>();
                foreach (string piece in c.Value.Values)
                {
                    if (piece.Length > 0 && piece[0] == '\u0000')
                    {
                        string s = piece.Substring(1);
                        for (int i = 0; i < s.Length; i++)
                        {
                            if (s[i] == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
                            {
                                bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
                                i += 2;
                            }
                            else bytes.AddRange(encoding.GetBytes(s[i].ToString()));
                        }
                    }
                    else bytes.AddRange(encoding.GetBytes(piece));
                }
                parameters[c.Key] = encoding.GetString(bytes.ToArray());
            }
            return new KeyValuePair<string, Dictionary<string, string>>(main, parameters);
        }

        public static ContentType ParseContentType(string header)
        {
            KeyValuePair<string, Dictionary<string, string>> parsed = ParseParameters(header);
            ContentType type;
            try { type = new ContentType(parsed.Key.Length > 0 && parsed.Key.Contains("/") ? parsed.Key.ToLowerInvariant() : "text/plain"); }
            catch (FormatException) { type = new ContentType("application/octet-stream"); }
            foreach (KeyValuePair<string, string> p in parsed.Value)
            {
                switch (p.Key.ToLowerInvariant())
                {
                    case "boundary": type.Boundary = p.Value; break;
                    case "charset": type.CharSet = p.Value.Trim('"'); break;
                    case "name": type.Name = p.Value; break;
                    default:
                        try { type.Parameters[p.Key.ToLowerInvariant()] = p.Value; } catch { }
                        break;
                }
            }
            return type;
        }

        public static ContentDisposition ParseContentDisposition(string header)
        {
            KeyValuePair<string, Dictionary<string, string>> parsed = ParseParameters(header);
            var disposition = new ContentDisposition();
            string kind = parsed.Key.ToLowerInvariant();
            disposition.Inline = kind == "inline";
            if (kind.Length > 0 && kind != "inline") disposition.DispositionType = kind;
            foreach (KeyValuePair<string, string> p in parsed.Value)
            {
                switch (p.Key.ToLowerInvariant())
                {
                    case "filename": disposition.FileName = p.Value; break;
                    case "size":
                        long size;
                        if (long.TryParse(p.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out size)) disposition.Size = size;
                        break;
                    case "creation-date": disposition.CreationDate = ParseDate(p.Value); break;
                    case "modification-date": disposition.ModificationDate = ParseDate(p.Value); break;
                    case "read-date": disposition.ReadDate = ParseDate(p.Value); break;
                    default:
                        try { disposition.Parameters[p.Key.ToLowerInvariant()] = p.Value; } catch { }
                        break;
                }
            }
            return disposition;
        }

        private static readonly Dictionary<string, int> Zones = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "UT", 0 }, { "GMT", 0 }, { "Z", 0 }, { "EST", -5 }, { "EDT", -4 }, { "CST", -6 }, { "CDT", -5 },
            { "MST", -7 }, { "MDT", -6 }, { "PST", -8 }, { "PDT", -7 }, { "CET", 1 }, { "CEST", 2 }, { "MET", 1 }, { "MEST", 2 }
        };

        /// <summary>An RFC 5322 date in UTC (Kind Utc); DateTime.MinValue if it cannot be read.</summary>
        public static DateTime ParseDate(string text)
        {
            string s = Regex.Replace(text ?? "", @"\([^)]*\)", " ").Trim();
            Match m = Regex.Match(s, @"(\d{1,2})\s+([A-Za-z]{3})[A-Za-z]*\s+(\d{2,4})\s+(\d{1,2}):(\d{2})(?::(\d{2}))?\s*([+-]\d{4}|[A-Za-z]{1,5})?");
            if (!m.Success) return DateTime.MinValue;
            int month = Array.IndexOf(new[] { "jan", "feb", "mar", "apr", "may", "jun", "jul", "aug", "sep", "oct", "nov", "dec" }, m.Groups[2].Value.ToLowerInvariant()) + 1;
            if (month == 0) return DateTime.MinValue;
            int year = int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture);
            if (year < 50) year += 2000; else if (year < 100) year += 1900;
            try
            {
                var local = new DateTime(year, month, int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), int.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture),
                    int.Parse(m.Groups[5].Value, CultureInfo.InvariantCulture), m.Groups[6].Success ? int.Parse(m.Groups[6].Value, CultureInfo.InvariantCulture) : 0, DateTimeKind.Utc);
                TimeSpan offset = TimeSpan.Zero;
                string zone = m.Groups[7].Value;
                if (zone.Length == 5 && (zone[0] == '+' || zone[0] == '-'))
                {
                    offset = new TimeSpan(int.Parse(zone.Substring(1, 2), CultureInfo.InvariantCulture), int.Parse(zone.Substring(3, 2), CultureInfo.InvariantCulture), 0);
                    if (zone[0] == '-') offset = -offset;
                }
                else if (Zones.ContainsKey(zone)) offset = TimeSpan.FromHours(Zones[zone]);
                return DateTime.SpecifyKind(local - offset, DateTimeKind.Utc);
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }
    }

    /// <summary>RFC 2047 encoded words (=?charset?B|Q?text?=).</summary>
    public static class EncodedWord
    {
        private static readonly Regex Word = new Regex(@"=\?([^?]+)\?([BbQq])\?([^?]*)\?=");

        public static string Decode(string encodedWords)
        {
            if (string.IsNullOrEmpty(encodedWords) || encodedWords.IndexOf("=?", StringComparison.Ordinal) < 0) return encodedWords;
            // whitespace between adjacent encoded words is dropped
            string text = Regex.Replace(encodedWords, @"(\?=)\s+(=\?)", "$1$2");
            return Word.Replace(text, m =>
            {
                string charset = m.Groups[1].Value;
                int star = charset.IndexOf('*');
                if (star > 0) charset = charset.Substring(0, star);
                Encoding encoding = GetEncoding(charset);
                byte[] bytes;
                if (char.ToUpperInvariant(m.Groups[2].Value[0]) == 'B')
                {
                    try { bytes = Convert.FromBase64String(m.Groups[3].Value.PadRight((m.Groups[3].Value.Length + 3) / 4 * 4, '=')); }
                    catch (FormatException) { return m.Value; }
                }
                else bytes = QuotedPrintable.Decode(m.Groups[3].Value.Replace('_', ' '), true);
                return encoding.GetString(bytes);
            });
        }

        public static Encoding GetEncoding(string charset)
        {
            string name = (charset ?? "").Trim().Trim('"');
            if (name.Length == 0) return Encoding.ASCII;
            if (name.Equals("utf8", StringComparison.OrdinalIgnoreCase)) name = "utf-8";
            if (name.Equals("cp1252", StringComparison.OrdinalIgnoreCase)) name = "windows-1252";
            try { return Encoding.GetEncoding(name); }
            catch (ArgumentException) { return Encoding.GetEncoding("iso-8859-1"); }
        }
    }

    /// <summary>Quoted-printable (RFC 2045) and its header variant.</summary>
    public static class QuotedPrintable
    {
        public static byte[] Decode(string text, bool header)
        {
            var bytes = new List<byte>(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '=')
                {
                    if (i + 2 < text.Length && Uri.IsHexDigit(text[i + 1]) && Uri.IsHexDigit(text[i + 2]))
                    {
                        bytes.Add(Convert.ToByte(text.Substring(i + 1, 2), 16));
                        i += 2;
                        continue;
                    }
                    // soft line break: "=" at the end of a line
                    int j = i + 1;
                    while (j < text.Length && (text[j] == ' ' || text[j] == '\t')) j++;
                    if (j < text.Length && text[j] == '\r') j++;
                    if (j < text.Length && text[j] == '\n') { i = j; continue; }
                    if (j >= text.Length) { i = j; continue; }
                    bytes.Add((byte)'=');
                    continue;
                }
                if (c < 256) bytes.Add((byte)c);
                else bytes.AddRange(Encoding.UTF8.GetBytes(c.ToString()));
            }
            return bytes.ToArray();
        }
    }
}
