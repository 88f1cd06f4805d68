using Sydefen.Utils.MultiIO;

namespace Sydefen.Utils.DataFilter
{
    /// <summary>
    /// The filters' name for the escape text formatter of MultiIO (control characters and their
    /// backslash escape text).
    /// </summary>
    public class StringFormatter : MultiIOStringFormatter
    {
    }
}
