namespace Sydefen.Utils.HoneywellMbSecure
{
    /// <summary>
    /// The id converter of the state answers: a number sent as JSON text read into a long, the same
    /// work as ParseStringConverter.
    /// </summary>
    internal class FluffyParseStringConverter : ParseStringConverter
    {
    }
}
