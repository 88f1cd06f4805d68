using System.Text;

namespace Sydefen.Definitions.MultiIO
{
    public class MultiIOResponseHttp : IMultiIOResponseHttp
    {
        public string Body { get; set; }

        /// <summary>
        /// The body is text already; the encoding is not needed.
        /// </summary>
        public string ToString(Encoding encoding)
        {
            return Body ?? string.Empty;
        }
    }
}
