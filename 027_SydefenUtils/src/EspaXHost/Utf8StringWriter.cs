/*
 * Reports UTF-8 as Encoding, which XmlWriter uses for its XML declaration.
 */
using System.Text;
using System.IO;

namespace Sydefen.Utils.EspaXHost
{
    public class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
