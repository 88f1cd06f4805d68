namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// The MultiIO component's and the editors' name for the escape text formatter of MultiIO
    /// (control characters and their backslash escape text).
    /// </summary>
    public class MultiIOStringFormatter : Sydefen.Utils.MultiIO.MultiIOStringFormatter
    {
    }
}
