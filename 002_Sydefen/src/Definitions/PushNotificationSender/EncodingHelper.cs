using System.Text;

namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// The .NET encoding of an Encodings value.
    /// </summary>
    public static class EncodingHelper
    {
        /// <summary>
        /// The encoding named; Default gives the code page given (e.g. 1252), else the system's.
        /// </summary>
        public static Encoding GetEncoding(Encodings encoding, int defaultCodePage)
        {
            switch (encoding)
            {
                case Encodings.ASCII: return Encoding.ASCII;
                case Encodings.UTF8: return Encoding.UTF8;
                case Encodings.Unicode: return Encoding.Unicode;
                case Encodings.Windows1252: return Encoding.GetEncoding(1252);
                case Encodings.ISO88591: return Encoding.GetEncoding("iso-8859-1");
                default:
                    try
                    {
                        return Encoding.GetEncoding(defaultCodePage);
                    }
                    catch
                    {
                        return Encoding.Default;
                    }
            }
        }
    }
}
