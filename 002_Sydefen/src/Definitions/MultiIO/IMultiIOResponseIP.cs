using System.Text;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// An answer a MultiIO handler received; the text filters read it as text in the entry's
    /// encoding.
    /// </summary>
    public interface IMultiIOResponseIP
    {
        string ToString(Encoding encoding);
    }
}
