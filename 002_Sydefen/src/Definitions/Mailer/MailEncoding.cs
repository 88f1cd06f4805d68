namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// Text encoding of the mails sent.
    /// </summary>
    public enum MailEncoding
    {
        UTF8,
        ASCII,
        ANSI,
        Unicode,
        BigEndianUnicode,
        UTF32,
        UTF7,
        latin1,
        /// <summary>
        /// UTF-8 without a byte order mark.
        /// </summary>
        UTF8_WITHOUT_BOM
    }
}
